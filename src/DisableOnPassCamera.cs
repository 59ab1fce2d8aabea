/*
 * Raises passedEvent each physics step while an object is off screen, but only after it has been
 * seen at least once since it was last enabled. It is also raised only when the object lies far
 * enough past the enabled camera edges.
 */
using System;
using UnityEngine;


public class DisableOnPassCamera : MonoBehaviour {

	public event Action passedEvent;
	private Vector3 size {
		// Bounds extents are half-sizes, so the size*2 terms below keep a full object length of
		// margin.
		get { if ( rend==null ) return Vector3.one;
			return rend.bounds.extents;  }
	}

	public Renderer rend;

	public bool top;
	public bool bottom;
	public bool left = true;
	public bool right;


	bool showedOnCam;

	private void Awake() {
		if ( rend==null) {
			MeshRenderer mr = GetComponent<MeshRenderer>();
			if ( mr==null) {
				SpriteRenderer sr = GetComponent<SpriteRenderer>();
				if ( sr!=null )
					rend = sr;
				else
					rend = null;
			} else
				rend = mr;
		}
	}

	private void FixedUpdate() {
		// Objects that spawn off screen are ignored until they first become visible.
		if ( !showedOnCam ) {
			if ( rend.isVisible )
				showedOnCam = true;
			return;
		}

		if ( rend.isVisible) return;

		// not visible

		if ( top ) {
			// The object must be beyond 1.2 times the camera height or width from the camera
			// centre, plus twice its extent. Because the check repeats, the event fires on every
			// step the object stays out there.
			if ( transform.position.y - size.y*2>Cam.inst.tr.position.y + Cam.inst.height * 1.2f ) 
				if ( passedEvent!=null )
					passedEvent();
		}
		if ( bottom ) {
			if ( transform.position.y + size.y*2<Cam.inst.tr.position.y - Cam.inst.height * 1.2f ) 
				if ( passedEvent!=null )
					passedEvent();
		}
		if ( left ) {
			if ( transform.position.x + size.x * 2<Cam.inst.tr.position.x - Cam.inst.width * 1.2f ) 
				if ( passedEvent!=null )
					passedEvent();
		}
		if ( right ) {
			if ( transform.position.x - size.x*2>Cam.inst.tr.position.x + Cam.inst.width * 1.2f ) 
				if ( passedEvent!=null )
					passedEvent();
		}
	}

	private void OnEnable() {
		showedOnCam = false;
	}
}
