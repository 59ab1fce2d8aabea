/*
 * Brings in the shared clouds and waits until they are no longer alive.
 */
using UnityEngine;
using System.Collections;


public class CloudUltra : UltraEvent
{
	protected override IEnumerator doUltra() {
		Clouds.inst.goIn();

		while( Clouds.inst.alive ) {
			yield return null;
		}
	}
}
