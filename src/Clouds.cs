/*
 * Fades a set of cloud sprites in, keeps them up, then fades them out by setting _AppearAmount on
 * each renderer's shared material. goIn plays a sound and starts the fade-in unless one is
 * running, and it cancels a fade-out. A finished fade-in starts the hold, or resets the timer of a
 * hold already running. The hold ends in goAway, which clears alive, fades the clouds out and then
 * deactivates the renderers.
 */
using UnityEngine;
using System.Collections;


public class Clouds : MonoBehaviour
{
	public float goInDuration = 1f;
	public float stayDuration = 5f;
	public float goAwayDuration = 1f;


	public static Clouds inst;
	public bool alive;
	public SpriteRenderer[] myViewRends;
	public AudioSource mySfxSrc;
	public AudioClip inSfx;
	public AudioClip outSfx;

	float stayingDuration;

	IEnumerator goingIn, staying, goingAway;


	void Awake() {
		inst = this;
	}
	void Start() {
		foreach( SpriteRenderer rend in myViewRends ) {
			// sharedMaterial writes to the material asset itself, so every renderer using that
			// material shows the same value.
			rend.sharedMaterial.SetFloat("_AppearAmount", 0);
			rend.gameObject.SetActive( false );
		}
	}


	public void goIn() {
		// This sound plays on every call, even when a fade-in is already running and nothing else
		// happens.
		mySfxSrc.PlayOneShot(inSfx);

		if( goingIn==null ) {
			if( goingAway!=null ) {
				StopCoroutine( goingAway );
				goingAway = null;
			}
			foreach( SpriteRenderer rend in myViewRends ) {
				rend.sharedMaterial.SetFloat("_AppearAmount", 0);
				rend.gameObject.SetActive( true );
			}

			alive = true;

			goingIn = goInProcess();
			StartCoroutine( goingIn );
		}
	}

	IEnumerator goInProcess() {
		float t=0;
		while( t<goInDuration ) {
			float tt = Mathf.Clamp01( t/goInDuration );

			foreach( SpriteRenderer rend in myViewRends ) {
				rend.sharedMaterial.SetFloat("_AppearAmount", tt);
			}

			t += Time.deltaTime;
			yield return null;
		}
		// Sets exactly 1 after the loop, because the last frame's tt is usually just below 1.
		foreach( SpriteRenderer rend in myViewRends ) {
			rend.sharedMaterial.SetFloat("_AppearAmount", 1);
		}

		if( staying==null ) {
			stayingDuration = 0;
			staying = stayDown();
			StartCoroutine( staying );
		}
		else {
			stayingDuration = 0;
		}

		goingIn = null;
	}

	IEnumerator stayDown() {
		while( stayingDuration<stayDuration ) {
			stayingDuration += Time.deltaTime;

			yield return null;
		}

		goAway();

		staying = null;
	}

	void goAway() {
		// Plays even when a fade-out is already running.
		mySfxSrc.PlayOneShot(outSfx);

		if( goingAway==null ) {
			alive = false;

			goingAway = goAwayProcess();
			StartCoroutine( goingAway );
		}
	}

	IEnumerator goAwayProcess() {
		float t=0;
		while( t<goAwayDuration ) {
			float tt = Mathf.Clamp01( t/goAwayDuration );

			foreach( SpriteRenderer rend in myViewRends ) {
				rend.sharedMaterial.SetFloat("_AppearAmount", 1f-tt);
			}

			t += Time.deltaTime;
			yield return null;
		}
		foreach( SpriteRenderer rend in myViewRends ) {
			rend.sharedMaterial.SetFloat("_AppearAmount", 0);
			rend.gameObject.SetActive( false );
		}

		goingAway = null;
	}
}
