/*
 * Splits the touch screen into four world-space zones around the camera: bottom-left and top-left
 * for player one, bottom-right and top-right for player two. Each frame it records which zones had
 * a touch begin, stay still or end. Bottom zones mean jump and top zones mean shoot. In single
 * mode, the whole left side means jump and the whole right side means shoot. The zones are rebuilt
 * from Cam.inst each time they are read, so they follow camera moves and resizes. PlayerInput
 * reads these flags through the static instance.
 */
using UnityEngine;

public class PlayerTouch : MonoBehaviour {

	// сенсоры разделены на правую и левую зоны
	[HideInInspector]
	public bool pl01Touch;

	[HideInInspector]
	public bool pl01JumpDown;
	[HideInInspector]
	public bool pl01ShootDown;

	[HideInInspector]
	public bool pl01ShootUp;
	[HideInInspector]
	public bool pl01JumpUp;

	[HideInInspector]
	public bool pl01JumpHold;


	[HideInInspector]
	public bool pl02Touch;

	[HideInInspector]
	public bool pl02JumpDown;

	[HideInInspector]
	public bool pl02ShootDown;

	[HideInInspector]
	public bool pl02ShootUp;
	[HideInInspector]
	public bool pl02JumpUp;

	[HideInInspector]
	public bool pl02JumpHold;


	[HideInInspector]
	public bool plSingleShootDown;
	[HideInInspector]
	public bool plSingleJumpDown;

	[HideInInspector]
	public bool plSingleShootUp;
	[HideInInspector]
	public bool plSingleJumpUp;

	[HideInInspector]
	public bool plSingleJumpHold;

	[HideInInspector]
	public bool tap;

	public static PlayerTouch inst;

	float btnScale = 0.7f;

	private void Awake() {
		// If several instances exist, the one whose Awake ran last is used.
		inst = this;
	}

	/// <summary>
	/// For width 5 and height 8, the size is 3.5 by 5.6 and the centre is camera plus (-3.25,
	/// -5.2). The zone spans x -5 to -1.5 and y -8 to -2.4.
	/// </summary>
	public Vector3 lbZonePos {get {
			var pos = Cam.inst.tr.position - Vector3.up * (Cam.inst.height - lbZoneSize.y/2) 
				- Vector3.right *  (Cam.inst.width - lbZoneSize.x/2);
			pos.z = 0; return pos; } }

	public Vector3 lbZoneSize {get { return new Vector3( Cam.inst.width * btnScale, Cam.inst.height * btnScale ); }}

	public Vector3 ltZonePos { get {
			var pos = lbZonePos + Vector3.up * (lbZoneSize.y/2 + ltZoneSize.y/2 );
			pos.z = 0;
			return pos; }}

	/// <summary>
	/// The top zone takes the rest of twice the height. With height 8 that is 16-5.6=10.4, centred
	/// at y 2.8, spanning -2.4 to 8, so it meets the bottom zone exactly. A middle strip of 0.6
	/// times the width belongs to no zone.
	/// </summary>
	public Vector3 ltZoneSize {get { return new Vector3( Cam.inst.width * btnScale, Cam.inst.height * 2 - lbZoneSize.y ); }}

	public Vector3 rtZonePos {
		get {
			var pos = rbZonePos + Vector3.up*(rbZoneSize.y/2 + rtZoneSize.y/2);
			pos.z = 0; return pos; } } 

	public Vector3 rtZoneSize { get { return new Vector3 (Cam.inst.width * btnScale, Cam.inst.height * 2 - rbZoneSize.y ); }}

	public Vector3 rbZonePos {get {
			var pos = Cam.inst.tr.position - Vector3.up * (Cam.inst.height - rbZoneSize.y/2 ) 
				+ Vector3.right * ( Cam.inst.width - rbZoneSize.x/2 );
			pos.z = 0; return pos; } }

	public Vector3 rbZoneSize {get { return new Vector3( Cam.inst.width * btnScale, Cam.inst.height * btnScale ); }}

	private void Update() {
		// tap is true for one frame when any touch begins anywhere, whatever zone it is in.
		tap = false;
		foreach ( Touch touch in Input.touches )
			if ( touch.phase.Equals( TouchPhase.Began ) ) {
				tap = true;
				break;
			}

		detectTouches();
	}

	private void detectTouches() {
		pl01JumpDown = hasTouchInRectangle( lbZonePos, lbZoneSize/2, TouchPhase.Began );
		// Unity reports a finger that moves slightly as Moved, not Stationary, so hold flags drop
		// in those frames.
		pl01JumpHold = hasTouchInRectangle( lbZonePos, lbZoneSize/2, TouchPhase.Stationary );
		pl01ShootDown = hasTouchInRectangle( ltZonePos, ltZoneSize/2, TouchPhase.Began );
		pl02JumpDown = hasTouchInRectangle( rbZonePos, rbZoneSize/2, TouchPhase.Began );
		pl02JumpHold = hasTouchInRectangle( rbZonePos, rbZoneSize/2, TouchPhase.Stationary );
		pl02ShootDown = hasTouchInRectangle( rtZonePos, rtZoneSize/2, TouchPhase.Began );

		pl01Touch = pl01JumpDown || pl01ShootDown;
		pl02Touch = pl02JumpDown || pl02ShootDown;

		// Single mode merges the halves: any new touch on the left jumps and any new touch on the
		// right shoots.
		plSingleJumpDown = pl01Touch;
		plSingleJumpHold = hasTouchInRectangle( lbZonePos, lbZoneSize/2, TouchPhase.Stationary ) ||
			hasTouchInRectangle( ltZonePos, ltZoneSize/2, TouchPhase.Stationary );
		plSingleShootDown = pl02Touch;

		// Touch Ended
		pl01JumpUp = hasTouchInRectangle( lbZonePos, lbZoneSize/2, TouchPhase.Ended );
		pl01ShootUp = hasTouchInRectangle( ltZonePos, ltZoneSize/2, TouchPhase.Ended );
		pl02JumpUp = hasTouchInRectangle( rbZonePos, rbZoneSize/2, TouchPhase.Ended );
		pl02ShootUp = hasTouchInRectangle( rtZonePos, rtZoneSize/2, TouchPhase.Ended );

		plSingleJumpUp = pl01JumpUp || pl01ShootUp;
		plSingleShootUp = pl02JumpUp || pl02ShootUp;

	}

	/// <summary>
	/// size is a half-extent, which is why callers pass zone sizes divided by two. The bounds are
	/// inclusive, so a touch exactly on a shared edge counts for both zones.
	/// </summary>
	public bool hasTouchInRectangle( Vector3 center, Vector3 size, TouchPhase goalPhase ) {
		// подсчитываем задействованные зоны
		Vector3 min = center - size;
		Vector3 max = center + size;

		foreach ( Touch touch in Input.touches ) {
			// если касание имеет подходящее состояние
			if ( touch.phase.Equals( goalPhase ) ) {
				// считаем позицию касания в игровом мире
				Vector3 pos = Camera.main.ScreenToWorldPoint( touch.position );
				// проверяем на попадание в прямоугольник
				if ( pos.x>=min.x && pos.x<=max.x && pos.y>=min.y && pos.y<=max.y )
					return true;
			}
		}
		return false;
	}

	private void OnDrawGizmos() {
		if ( Cam.inst==null ) return;
		// Outlines are drawn at 90% so that neighbouring zones stay visibly apart.
		Gizmos.DrawWireCube( lbZonePos, lbZoneSize * 0.9f );
		Gizmos.DrawWireCube( ltZonePos, ltZoneSize * 0.9f );
		Gizmos.DrawWireCube( rbZonePos, rbZoneSize * 0.9f );
		Gizmos.DrawWireCube( rtZonePos, rtZoneSize * 0.9f );
	}
}
