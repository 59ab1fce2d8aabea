/*
 * Lowers a damaging ceiling from above the camera, holds it down, then raises it. goIn starts the
 * descent unless one is already running, and it cancels any rise. A finished descent starts the
 * hold, or resets the timer of a hold that is already running. After downDuration the hold calls
 * goAway, which clears alive and runs the rise, then hides the view and stops the sound. While
 * alive, any Damagable that enters the trigger takes one damage with no attacker.
 */
using UnityEngine;
using System.Collections;


public class Ceiling : MonoBehaviour
{
	[Space(10)] public float goInDuration = 1f;
	[Space(10)] public float downDuration = 5f;
	[Space(10)] public float goAwayDuration = 1f;

	public static Ceiling inst;
	public bool alive;
	public MeshRenderer myViewRend;
	public float downHeight;
	public AnimationCurve goInCurve;
	public AnimationCurve goAwayCurve;
	[Space(10)] public AudioSource sfxSrc;

	float stayingDownDuration;

	IEnumerator goingIn, stayingDown, goingAway;


	void Awake() {
		inst = this;
	}
	void Start() {
		myViewRend.gameObject.SetActive( false );
	}


	public void goIn() {
		if( goingIn==null ) {
			if( goingAway!=null ) {
				StopCoroutine( goingAway );
				goingAway = null;
			}
			myViewRend.gameObject.SetActive( true );

			alive = true;

			sfxSrc.volume = 1f;
			sfxSrc.Play();

			goingIn = goInProcess();
			StartCoroutine( goingIn );
		}
	}

	IEnumerator goInProcess() {
		// initDir is fixed at the start, but topPos is read again each frame from the camera, so
		// the path follows camera movement.
		Vector3 initDir = bottomPos - topPos;

		float t=0;
		Cam.inst.Shake(0.12f, goInDuration, Vector3.zero);
		while( t<goInDuration ) {
			float tt = Mathf.Clamp01( t/goInDuration );

			Vector3 targPos = topPos + initDir*goInCurve.Evaluate(tt);
			transform.position = targPos;

			t += Time.deltaTime;
			yield return null;
		}

		// If a hold is already running, zeroing its elapsed time restarts the full downDuration
		// instead of starting a second hold.
		if( stayingDown==null ) {
			stayingDownDuration = 0;
			stayingDown = stayDown();
			StartCoroutine( stayingDown );
		}
		else {
			stayingDownDuration = 0;
		}

		goingIn = null;
	}

	IEnumerator stayDown() {
		while( stayingDownDuration<downDuration ) {
			stayingDownDuration += Time.deltaTime;

			yield return null;
		}

		goAway();

		stayingDown = null;
	}

	void goAway() {
		if( goingAway==null ) {
			// alive clears as the rise begins, so CeilingUltra stops waiting and contact damage
			// ends while the ceiling is still visible.
			alive = false;

			goingAway = goAwayProcess();
			StartCoroutine( goingAway );
		}
	}

	IEnumerator goAwayProcess() {
		Vector3 initDir = topPos - bottomPos;

		float t=0;
		Cam.inst.Shake(0.05f, goAwayDuration, Vector3.zero);
		while( t<goAwayDuration ) {
			float tt = Mathf.Clamp01( t/goAwayDuration );

			Vector3 targPos = bottomPos + initDir*goAwayCurve.Evaluate(tt);
			transform.position = targPos;

			t += Time.deltaTime;

			sfxSrc.volume = 1f-tt;

			yield return null;
		}

		myViewRend.gameObject.SetActive( false );

		goingAway = null;

		sfxSrc.Stop();
	}

	void OnTriggerEnter2D( Collider2D other ) {
		if( !alive ) 
			return;

		Damagable dmg = other.GetComponent<Damagable>();

		Debug.Log("is the sky damagable: "+dmg);

		if( dmg ) {
			dmg.Damage(1, null);
		}
	}



	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		Gizmos.DrawLine( transform.position, bottomPos);

		Gizmos.DrawWireSphere( transform.position, 0.1f );
		Gizmos.DrawWireSphere( bottomPos, 0.1f );
	}



	/// <summary>
	/// Both points keep the current x and z. Only y differs: bottomPos is at downHeight, and topPos
	/// is 1.5 camera heights above the camera's y.
	/// </summary>
	Vector3 bottomPos {
		get {
			return new Vector3(transform.position.x, downHeight, transform.position.z);
		}
	}
	Vector3 topPos {
		get {
			return new Vector3(transform.position.x, Cam.inst.transform.position.y + Cam.inst.height*1.5f, transform.position.z);
		}
	}
}
