/*
 * Draws a beam from the top of the camera view down to the winner and widens it along animCurve
 * over animDur. Start keeps the beam invisible until init is called.
 */
using UnityEngine;
using System.Collections;

public class WinnerLight : MonoBehaviour {
	public static WinnerLight inst;
	public LineRenderer lr;
	public AnimationCurve animCurve;
	public float animDur = 1f;
	public float maxWidth = 1f;
	void Awake()
	{
		inst = this;
	}
	// Use this for initialization
	void Start () {
		lr.startWidth = 0f;
		lr.endWidth = 0f;
	}

	public void init(Vector3 winnerPos)
	{
		Vector3 pos = winnerPos;
		pos.y = Cam.inst.tr.position.y + Cam.inst.height;
		transform.position = pos;
		// Point 1 is set straight down by the gap between the beam's top and the winner; point 0
		// keeps its existing value.
		lr.SetPosition(1, -Vector3.up * Mathf.Abs(pos.y-winnerPos.y));

		StartCoroutine( animate() );

	}


	IEnumerator animate()
	{
		float t = 0;
		while( t < animDur )
		{
			float tt = Mathf.Clamp01(t/animDur);
			lr.startWidth = maxWidth* animCurve.Evaluate(tt);
			lr.endWidth = maxWidth*animCurve.Evaluate(tt);
			t+=Time.deltaTime;
			yield return null;
		}
	}
}
