/*
 * Moves an object around a list of points in a loop and draws the path with one line segment per
 * leg. Movement starts when a round starts and stops when the match finishes. While paused, the
 * object freezes mid-leg. GameRound.inst and Match.inst must exist by Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveAlongPath : MonoBehaviour {

	public LineRenderer lineInst;

	List<LineRenderer> lines = new List<LineRenderer>();

	public Material lineMat;

	public float moveSpeed = 1;

	public float waitInPointDur = 1;

	bool inGame;

	public List<Vector3> pathPoints = new List<Vector3>();

	public void AddPoint( Vector3 pos ) {
		pathPoints.Add( pos );
	}

	private void Start() {
		// With three or more points, the modulo adds a closing segment back to the first point.
		// With two points, only one segment is drawn, because a closing one would repeat it
		// backwards. A single point draws nothing.
		int linesCount = pathPoints.Count + ( pathPoints.Count<=2 ? -1 :0);
		for ( int i=0; i<linesCount; i++ ) {
			var linInst = Instantiate( lineInst, transform.position, Quaternion.identity );
			linInst.transform.SetParent( transform );
			linInst.startWidth = 0.1f;
			linInst.endWidth = 0.1f;
			linInst.material = lineMat;
			linInst.positionCount = 2;
			// Segments sit half a unit further along z than the points themselves.
			linInst.SetPosition( 0, pathPoints[i % pathPoints.Count] + Vector3.forward*0.5f );
			linInst.SetPosition( 1, pathPoints[(i+1) % pathPoints.Count] + Vector3.forward*0.5f );
			lines.Add( linInst );
		}

		GameRound.inst.roundStartedEvent += onRoundStarted;
		Match.inst.finishedMatchEvent += onMatchFinished;

		inGame = false;
		StartCoroutine( move() );
	}

	void onRoundStarted() {
		inGame = true;
	}

	void onMatchFinished() {
		inGame = false;
	}

	IEnumerator move() {
		while (true) {
			while (!inGame)
				yield return null;

			foreach ( var pp in pathPoints ) {
				var dir = pp - transform.position;
				var initDir = dir;
				// A leg ends within 0.1 of the point, or once a step overshoots and dir flips
				// against initDir. The position is not snapped to the point. For example, with 0.2
				// left and a 0.3 step, the object stops 0.1 past it.
				while ( dir.magnitude > 0.1f && Vector3.Dot( dir, initDir ) > 0 ) {
					while ( Pause.inst.IsPaused || !inGame ) {
						yield return null;
						continue;
					}
					
					transform.position += dir.normalized * moveSpeed * Time.deltaTime;
					dir = pp - transform.position;
					yield return null;
				}
				// After the last point, the outer loop heads back to the first point, matching the
				// closed drawn path.
				yield return new WaitForSeconds( waitInPointDur );
			}
			yield return null;
		}
	}
}
