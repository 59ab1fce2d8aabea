/*
 * A character whose every shot suspends gravity and motion for the bullet's full sequence time,
 * sequences × sequenceDelay seconds. The coroutine zeroes gravity and velocity each frame, then
 * restores the saved gravity. Death clears freezing, so the coroutine stops early.
 */
using UnityEngine;
using System.Collections;

public class CryingBaby : Character
{

    bool freezing;

	// Use this for initialization
	protected override void Start ()
    {
        base.Start();

        myGun.madeShotEvent += onShot;
	}

    void onShot()
    {
        float seqLen = myGun.bulletInst.sequences*myGun.bulletInst.sequenceDelay;
        base.StartCoroutine(freezeGravityForSeconds(seqLen));
        
    }
        

    IEnumerator freezeGravityForSeconds(float seconds)
    {
        float saveGravity = gravity;
        float t = 0;
        freezing = true;

        while(t < seconds && freezing)
        {
            gravity = 0;
            velocity = Vector3.zero;

            t += Time.deltaTime;
            yield return null;
        }
       
        gravity = saveGravity;
        freezing = false;
    }

    public override void onDestroyed()
    {
        freezing = false;
        base.onDestroyed();
    }
}
