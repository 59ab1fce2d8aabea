/*
 * Lowers the shared ceiling and waits until it is no longer alive.
 */
using UnityEngine;
using System.Collections;


public class CeilingUltra : UltraEvent
{
	protected override IEnumerator doUltra() {
		Ceiling.inst.goIn();

		while( Ceiling.inst.alive ) {
			yield return null;
		}
	}
}
