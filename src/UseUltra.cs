/*
 * Offers a player a pending ultra that fires on their next shot. init shows a shoot-to-use
 * instruction on the owner's side, spawns a laser beam above the player, subscribes use to the
 * gun's shot event, and starts a sound and the Life animation. Update keeps the object on the
 * player. When the shot comes, use clears the instruction, asks UltraEventCreator to create the
 * chosen event and destroys the object; a missing player also clears the instruction and destroys
 * it.
 */
using UnityEngine;
using System.Collections;

public enum UltraType{bullethell,fallsteroid,jetpack,shield,ceiling,clouds,balloon}

public class UseUltra : MonoBehaviour {

	public LaserBeam laserBeamInst;
	public AnimationCurve sizeCurve;
	public AnimationCurve rangeCurve;
	public AnimationCurve clipCurve;
	public MeshRenderer mr;
	private float lifetime=0;
	public float defloopduration=2;
	private float loopduration=1;
	public AudioSource mySoundSource;
	public AudioClip mySoundClip;
	private bool working;

	private Spawner owner;
	private UltraType myEvent;

	public void init(Spawner _owner, UltraType _eventToCreate)
	{
		// Varies the loop length by up to 5% either way: with defloopduration 2, Random.value 0
		// gives 1.9 and Random.value 1 gives 2.1.
		loopduration=defloopduration+defloopduration*(Random.value-0.5f)*0.1f;
		owner=_owner;
		myEvent=_eventToCreate;
		if (owner.IsLeft) {
			Instruction.inst.setLeftInstruction ("shoot to use: \n"+UltraEventCreator.inst.getUltraTypeName(myEvent));
		} else {
			Instruction.inst.setRightInstruction ("shoot to use: \n"+UltraEventCreator.inst.getUltraTypeName(myEvent));
	}

		Vector3 fromPos = owner.myPlayer.transform.position;
		// Sets the beam's height to Cam.inst.height above the camera's y while keeping the
		// player's x.
		fromPos.y = Cam.inst.tr.position.y + Cam.inst.height;
		fromPos.z = 2;
		LaserBeam lb = GameObject.Instantiate (laserBeamInst,fromPos,Quaternion.Euler(-270,-180,-90));
		lb.init (owner,2, false);
		owner.myPlayer.myGun.madeShotEvent += use;
		working=true;
		mySoundSource.clip = mySoundClip;
		mySoundSource.Play ();
		StartCoroutine (Life ());
	}
	public void use()
	{
		// Unsubscribing first means later shots do not trigger the ultra again.
		owner.myPlayer.myGun.madeShotEvent -= use;
		working = false;
		UltraEventCreator.inst.createThisEventNow (owner, myEvent);
		if (owner.IsLeft) {
			Instruction.inst.clearLeftInstruction ();
		} else {
			Instruction.inst.clearRightInstruction ();
		}
		destroyme ();
	}
	void Update () {
		if (!working) {
			return;
		}
		if (owner.myPlayer == null) {
			working = false;
			if (owner.IsLeft) {
				Instruction.inst.clearLeftInstruction ();
			} else {
				Instruction.inst.clearRightInstruction ();
			}
			destroyme ();
			return;
		}
		Vector3 pos = owner.myPlayer.transform.position;
		pos.z = 2;
		transform.position = pos;
	}
	void destroyme()
	{
		Destroy (gameObject);
	}
	IEnumerator Life ()
	{
		while(working) {
			float t=0;
			while (t < loopduration) {
				// lifetime runs from 0 to 1 across each loop and drives all three curves.
				lifetime = Mathf.Clamp01 (t / loopduration);
				float rangeValue = rangeCurve.Evaluate (lifetime);
				mr.material.SetVector ("_Range", new Vector4 (0, rangeValue, 0, 0));
				float clipValue = clipCurve.Evaluate (lifetime);
				mr.material.SetFloat ("_ClipRange", clipValue);
				float sizeValue = sizeCurve.Evaluate (lifetime);
				transform.localScale = Vector3.one * sizeValue;
				t += Time.deltaTime;
				yield return null;
			}
			yield return null;
		}
	}
}
