/*
 * Spawns a balloon bomb at 80% of the camera height above the camera, then keeps the ultra running
 * until the balloon is destroyed or no longer alive.
 */
using UnityEngine;
using System.Collections;


public class BalloonUltra : UltraEvent
{
	public Balloon balloonInst;


	protected override IEnumerator doUltra() {
		Vector3 pos = Cam.inst.transform.position + Vector3.up*Cam.inst.height*0.8f;
		pos.z = 0;

		Balloon bal = Instantiate( balloonInst, pos, Quaternion.identity );
		bal.init( owner );

		while( bal!=null && bal.alive ) {
			yield return null;
		}
	}
}
