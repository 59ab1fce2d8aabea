/*
 * Turns the shared touch flags into jump and shoot flags for one character, based on the game mode
 * and the side of the screen the character stands on. Bots drive the same flags through the make
 * and release methods.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour {

	[HideInInspector]
	public bool jumpBtnDown, jumpBtnUp;
	[HideInInspector]
	public bool shootBtnDown, shootBtnUp;

	[HideInInspector]
	public bool jumpBtnHold;

	public string jumpBtn = string.Empty;

	public string shootBtn = string.Empty;

	/// <summary>
	/// Mathf.Sign returns 1 for zero, so a character at x=0 counts as the right-hand player.
	/// </summary>
	private int mySideSign { get { return Mathf.RoundToInt( Mathf.Sign( transform.position.x ) ); }  }

	private void Update() {
		// Release flags last one frame: they are cleared before being read again.
		if ( shootBtnUp )
			shootBtnUp = false;
		if ( jumpBtnUp )
			jumpBtnUp = false;

		// In pvp and coop, the left character reads player-one zones and the right character reads
		// player-two zones.
		if ( Mode.inst.getCurrModeType().Equals(modeType.pvp) || Mode.inst.getCurrModeType().Equals( modeType.coop ) )
			if ( mySideSign<0 ) {
				shootBtnDown = PlayerTouch.inst.pl01ShootDown;
				jumpBtnDown = PlayerTouch.inst.pl01JumpDown;
				jumpBtnHold = PlayerTouch.inst.pl01JumpHold;
				shootBtnUp = PlayerTouch.inst.pl01ShootUp;
				jumpBtnUp = PlayerTouch.inst.pl01JumpUp;
			} else {
				shootBtnDown = PlayerTouch.inst.pl02ShootDown;
				jumpBtnDown = PlayerTouch.inst.pl02JumpDown;
				jumpBtnHold = PlayerTouch.inst.pl02JumpHold;
				shootBtnUp = PlayerTouch.inst.pl02ShootUp;
				jumpBtnUp = PlayerTouch.inst.pl02JumpUp;
			}
		if (  Mode.inst.getCurrModeType().Equals(modeType.single) )
			if ( mySideSign<0) {
				shootBtnDown = PlayerTouch.inst.plSingleShootDown;
				jumpBtnDown = PlayerTouch.inst.plSingleJumpDown;
				jumpBtnHold = PlayerTouch.inst.plSingleJumpHold;
				shootBtnUp = PlayerTouch.inst.plSingleShootUp;
				jumpBtnUp = PlayerTouch.inst.plSingleJumpUp;
			}else if ( mySideSign>0 ) {
				shootBtnDown = false;
				jumpBtnDown = false;
				jumpBtnHold = false;
				shootBtnUp = false;
				jumpBtnUp = false;
			}


	}

	public void init( string prefix ) {
		// For example, prefix "1" gives "Jump1" and "Fire1".
		jumpBtn = "Jump" + prefix;
		shootBtn = "Fire"+ prefix;
	}

	public void makeBotJump() {
		jumpBtnDown = true;
	}

	public void releaseBotJump() {
		jumpBtnUp = true;
	}

	public void makeBotShoot() {
		shootBtnDown = true;
	}
}
