/*
 * Gives its owner upward thrust while the owner is in the air, holding jump and unable to jump
 * again, and drains fuel at burstWasteSpeed per second. init flips the sprite to the owner's side,
 * refills the fuel and starts a per-frame loop. The loop follows the owner and pushes it up. When
 * the fuel runs out or the owner is gone, it clears alive and the static inst, then destroys
 * itself.
 */
using UnityEngine;
using System.Collections;


public class Jetpack : MonoBehaviour
{
	public static Jetpack inst;

	public float maxBurstAmount = 100f;
	public float burstWasteSpeed = 1f;

	public float ownerPushUpForce = 1f;

	public ParticleSystem exhust;

	public AudioSource jetpackSfxSrc;

	[HideInInspector] public bool alive=true;

	float currBurstAmount=100f;
	float minBurstAmount=0f;

	Character owner;


	void Awake() {
		inst = this;
	}

	public void init(Character _owner) {
		owner = _owner;

		//flip the jetpack to the owner's side
		Vector3 sc = transform.localScale;
		sc.x *= -owner.side;
		transform.localScale = sc;

		currBurstAmount = maxBurstAmount;

		alive = true;

		StartCoroutine( doJetpackStuff() );
	}

	IEnumerator doJetpackStuff() {
		bool canUse=false;
		bool exhusting=false;
		while( currBurstAmount>minBurstAmount ) {
			if( owner==null ) {
				break;
			}

			canUse = owner.inAir && owner.myInput.jumpBtnHold && !owner.canJump;

			// Particles and sound change only on transitions, so Pause and Play resume the sound
			// instead of restarting it every frame.
			if( canUse && !exhusting ) {
				exhust.Play();
				exhusting = true;

				jetpackSfxSrc.Play();
			}
			else if( !canUse && exhusting ) {
				exhust.Stop();
				exhusting = false;

				jetpackSfxSrc.Pause();
			}

			if( canUse ) {
				currBurstAmount -= burstWasteSpeed*Time.deltaTime;

				owner.pushMe( Vector3.up*ownerPushUpForce );
			}

			transform.position = owner.transform.position;

			yield return null;
		}

		alive = false;
		inst = null;

		Destroy( gameObject );
	}


	public bool hasThisOwner( Character _owner ) {
		return owner==_owner;
	}
}
