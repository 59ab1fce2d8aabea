/*
 * Places a control hint sprite on a sized quad, then on hide waits a jittered delay, shrinks it
 * along hideCurve and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControlsLegend : MonoBehaviour {
	public AnimationCurve hideCurve;
	public BrinelixQuad quad;
	public SpriteRenderer sprRend;
	public float hideDur = 1;
	public float initHideDelay = 0.1f;
	// Use this for initialization
	void Start () {
		// Multiplies the delay by 1.125 to 1.375, so 0.1 becomes 0.1125 to 0.1375 and hints don't
		// vanish in step.
		initHideDelay+=(Random.value+0.5f)*0.25f*initHideDelay;
	}

	public void init(Vector3 pos, Vector3 _size, Sprite controlsInfo){
		transform.position = pos;
		quad.size = _size;
		quad.CreateQuad();
		sprRend.sprite = controlsInfo;
	}

	public void hide(){
		StartCoroutine(hideProcess());
	}
	IEnumerator hideProcess(){
		yield return new WaitForSeconds(initHideDelay);
		float t = 0;
		// The scale follows hideCurve over hideDur seconds before the object is destroyed.
		while (t<hideDur){
			transform.localScale = Vector3.one*hideCurve.Evaluate(Mathf.Clamp01(t/hideDur));
			t+=Time.deltaTime;
			yield return null;
		}
		Destroy(gameObject);
	}
}
