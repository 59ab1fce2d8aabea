/*
 * Rains asteroids on the owner's opponent in two phases. First it spawns up to amount asteroids at
 * short random intervals, each aimed diagonally down at the opponent's starting spot, and their
 * guide lines begin to grow. It stops early if the owner or the opponent is gone. After a short
 * wait it launches the asteroids one by one with a jittered delay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class Fallsteroid : UltraEvent
{
	public Asteroid asteroidInst;

	public float amount = 10;
	public float delay = 0.1f;
	public float angle = 45f;
	public float errorRadius = 1f;

	List<Asteroid> asteroids = new List<Asteroid>();


	protected override IEnumerator doUltra() {
		if( owner==null ) 
			yield break;

		if( owner.mySpawner.getEnemy()==null ) 
			yield break;

		float sideDir = -owner.side;

		Vector3 enemyStartPos = owner.mySpawner.getEnemy().transform.position;

		for( int i=0; i<amount; i++ ) {
			yield return new WaitForSeconds( UnityEngine.Random.value/10f );

			if( owner==null || owner.mySpawner.getEnemy()==null ) 
				break;

			Vector3 shootDir = new Vector3( sideDir, -1 );
			shootDir = shootDir.normalized;

			// The scatter radius is i*errorRadius, so the first asteroid aims exactly at the start
			// spot and later ones spread wider.
			Vector3 targPos = enemyStartPos + i*errorRadius*(Vector3)UnityEngine.Random.insideUnitCircle;
			targPos.z = 0;

			float camTopPos = Cam.inst.transform.position.y + Cam.inst.height;
			float distToCamTopPos = Mathf.Abs(camTopPos - targPos.y) * 1.4f;

			// The square root equals d times √2, so the spawn point sits that far back along
			// shootDir from the target.
			Vector3 pos = targPos - shootDir * Mathf.Sqrt(distToCamTopPos*distToCamTopPos+distToCamTopPos*distToCamTopPos);

			Asteroid ast = Instantiate( asteroidInst, pos, Quaternion.identity );
			// The end point extends well past the target, at least 10 units, so the guide line and
			// flight run on beyond it.
			ast.init( pos, targPos + shootDir * Mathf.Max(Cam.inst.width*2 + Cam.inst.height*2, 10), owner );

			asteroids.Add( ast );
		}

		yield return new WaitForSeconds( asteroidInst.initLineDuration/6f );

		for( int i=0; i<asteroids.Count; i++ ) {
			asteroids[i].startMoving();

			yield return new WaitForSeconds( delay+delay*(UnityEngine.Random.value-0.5f)*0.3f );
		}
	}
}
