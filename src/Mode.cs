/*
 * Keeps one persistent instance that stores the game mode in PlayerPrefs as an int under "mode".
 * Nothing is cached, so every getCurrModeType call reads the saved value.
 */
using UnityEngine;

public class Mode : MonoBehaviour {

	public static Mode inst;

	const string prefsKey = "mode";

	void Awake()
	{
		if( inst == null )
		{
			inst = this;
		}
		else
		if( inst != this)
		{
			Destroy( gameObject );
		}

		DontDestroyOnLoad( gameObject );
	}

	
	public void setMode(modeType m)
	{
		PlayerPrefs.SetInt(prefsKey, (int)m);
	}

	public modeType getCurrModeType()
	{
		// With nothing saved, this returns the member whose value is 0.
		return (modeType)PlayerPrefs.GetInt(prefsKey);
	}

	public void setSingleMode()
	{
		setMode(modeType.single);
	}

	public void setPvpMode()
	{
		setMode(modeType.pvp);
	}

	public void setCoopMode()
	{
		setMode(modeType.coop);
	}

	public void setOnlineMode()
	{
		setMode(modeType.online);
	}
}
