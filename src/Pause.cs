/*
 * Toggles a paused flag and raises pauseEvent or unpauseEvent to match; in online mode the call is
 * ignored, so the flag never changes.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	public static Pause inst;

	bool paused;

	public event System.Action pauseEvent;
	public event System.Action unpauseEvent;

	void Awake()
	{
		inst = this;
	}

	public void pauseStuff()
	{
		if (Mode.inst.getCurrModeType().Equals(modeType.online))
		{
			return;
		}
		paused = !paused;
		if( paused )
		{
			if( pauseEvent != null )
			{
				pauseEvent();
			}
		}
		else
		{
			if( unpauseEvent != null )
			{
				unpauseEvent();
			}
		}

	}

	public bool IsPaused
	{
		get { return paused; }
	}
}
