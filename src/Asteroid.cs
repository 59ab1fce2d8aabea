/*
 * Drives one projectile that draws a guide line from its spawn point toward its target, then flies
 * along it when told to. init places it, picks a random sprite and grows the line over
 * initLineDuration. startMoving is a separate later call, and only its first call sets the
 * velocity. On trigger contact with a Damagable whose Character is not the owner, it deals one
 * damage and drops coins on a kill. When passedEvent fires, the line thins and the sound fades
 * over half a second, then both objects are destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class Asteroid : MonoBehaviour
{
	public float speed = 5f;

	public Rigidbody2D myRigidBody;
	public DisableOnPassCamera camPassComp;
	public LineRenderer myWhereGoLine;
	public SpriteRenderer myRend;
	public AudioSource sfxSrc;

	public float initLineDuration = 1f;

	public List<Sprite> asteroidVisuals = new List<Sprite>();

	Character owner;
	Vector3 targPos, startPos;

	bool damagedSmth;
	bool startedMoving;


	public void init(Vector3 _pos, Vector3 _targPos, Character _owner) {
		myRend.sprite = asteroidVisuals[UnityEngine.Random.Range(0,asteroidVisuals.Count)];

		startPos = _pos;
		transform.position = startPos;
		targPos = _targPos;
		owner = _owner;

		camPassComp.passedEvent += OnCamPassed;

		// The line is unparented and placed at the origin, so the points it is given stay fixed
		// while the asteroid moves.
		myWhereGoLine.transform.SetParent(null);
		myWhereGoLine.transform.position = Vector3.zero;

		myWhereGoLine.SetPosition( 0, startPos );
		myWhereGoLine.SetPosition( 1, startPos );

		damagedSmth = false;
		startedMoving = false;

		StartCoroutine( initLine() );
	}

	IEnumerator initLine() {
		float t=0;
		while( t<initLineDuration ) {
			float tt = Mathf.Clamp01( t/initLineDuration );
			// Linear growth: at half of initLineDuration the end sits midway between startPos and
			// targPos.
			Vector3 lineEndTargPos = startPos + (targPos-startPos)*tt;
			myWhereGoLine.SetPosition( 1, lineEndTargPos );

			t += Time.deltaTime;
			yield return null;
		}

		myWhereGoLine.SetPosition( 1, targPos );
	}

	public void startMoving() {
		if( startedMoving ) 
			return;

		startedMoving = true;

		Vector3 dir = (targPos-startPos).normalized;
		myRigidBody.velocity = dir*speed;
	}


	void OnTriggerEnter2D( Collider2D other ) {
		if( damagedSmth ) 
			return;

		Damagable dmg = other.GetComponent<Damagable>();
		if( dmg!=null ) {
			Character owch = dmg.GetComponent<Character>();
			if( owch!=owner ) {
				bool killed = dmg.Damage( 1, owner );
				if( killed ) {
					CoinDropper.inst.dropCoins(5);
				}

				// This flag is set only after a non-owner hit, so each asteroid damages at most
				// one target; touching the owner or a non-Damagable collider doesn't use it up.
				damagedSmth = true;
			}
		}
	}


	void OnCamPassed() {
		camPassComp.passedEvent -= OnCamPassed;

		StartCoroutine( hideLine() );
	}

	IEnumerator hideLine() {
		float t=0, lineHideDur=0.5f;
		float initWidth=myWhereGoLine.widthMultiplier, targWidth=0f;
		while( t<lineHideDur ) {
			float tt = Mathf.Clamp01( t/lineHideDur );
			Vector3 lineEndTargPos = startPos + (targPos-startPos)*tt;
			myWhereGoLine.widthMultiplier = initWidth+(targWidth-initWidth)*tt;

			t += Time.deltaTime;

			sfxSrc.volume = 1f-tt;

			yield return null;
		}

		Destroy( myWhereGoLine.gameObject );
		Destroy( gameObject );
	}
}
