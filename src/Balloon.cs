/*
 * Runs a timed bomb hanging from a balloon. init sends it sideways and starts live, which redraws
 * the tether line between the two anchors each frame and shows the seconds left. When
 * aliveDuration runs out, the line and bomb hide and an Explosion spawns at the bomb. Coins drop
 * if the explosion's init returns true, then the camera shakes, a sound plays and alive turns
 * false. Passing the camera destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class Balloon : MonoBehaviour
{
	public float initSpeed = 1f;
	public float aliveDuration = 10f;

	public Rigidbody2D rigBody;
	public LayerMask collisionMask;

	public DisableOnPassCamera camPassComp;

	public AudioClip explSfx;

	[HideInInspector] public bool alive=true;

	[Header("Bomb Stuff")]
	public Text bombText;
	public Transform bomb;
	public Explosion expInst;

	[Header("Line Stuff")]
	public LineRenderer line;
	public Transform lineObj1;
	public Transform lineObj2;

	Character owner;


	public void init(Character _owner) {
		owner = _owner;

		camPassComp.passedEvent += OnCamPassed;

		alive = true;

		// A positive owner side gives leftward velocity and a negative side gives rightward
		// velocity.
		rigBody.velocity = Vector3.right*initSpeed*-Mathf.Sign(owner.side);

		StartCoroutine( live() );
	}

	IEnumerator live() {
		float t=0;
		while( t<aliveDuration ) {
			line.SetPosition( 0, lineObj1.position );
			line.SetPosition( 1, lineObj2.position );

			bombText.text = (aliveDuration-t).ToString("0.00");

			t += Time.deltaTime;
			yield return null;
		}

		line.gameObject.SetActive(false);
		bomb.gameObject.SetActive(false);

		Explosion e = Instantiate( expInst, bomb.position, Quaternion.identity );
		bool hitChar = e.init(bomb.position, collisionMask, true);

		if( hitChar ) {
			CoinDropper.inst.dropCoins(5);
		}

		Cam.inst.Shake(0.4f, expInst.dur/3f, Vector3.zero);

		SoundManager.inst.PlayClip(explSfx, true);

		alive=false;
	}

	void OnCamPassed() {
		camPassComp.passedEvent -= OnCamPassed;

		Destroy(gameObject);
	}
}
