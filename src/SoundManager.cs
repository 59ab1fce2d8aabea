/*
 * Single persistent sound player with an on/off setting stored in PlayerPrefs. It plays effects at
 * random pitches, or at a pitch that rises with each quick repeat. Nothing plays while the game is
 * paused or while sound is switched off.
 */
using UnityEngine;
using System;

public class SoundManager : MonoBehaviour
{
    public static SoundManager inst = null;

    public AudioSource sfxSource;

    public AudioSource musicSource;

    public AudioClip btnSound;

    public AudioClip nomoneySound;

    public AudioClip unlockedSound;

    public AudioClip damageSound;

    public float lowPitchRange = .95f;            

    public float highPitchRange = 1.05f;

    public bool activated {
		get { return PlayerPrefs.GetInt( "sounds" )==1; }
	}

	public event Action switchedEvent;

	AudioClip increaseClip = null;

	float lastTimePlay;

	public float maxIncDelay = 0.4f;

	public float pitchIncVal = 0.05f;

	
	//Awake is always called before any Start functions
	void Awake()
    {
        //Check if instance already exists
        if (inst == null)

            //if not, set instance to this
            inst = this;

        //If instance already exists and it's not this:
        else if (inst != this)

            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of other soundmng.
            Destroy( gameObject );

        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad( gameObject );

		// Without a stored key, GetInt would read 0 and sound would start switched off.
		if ( !PlayerPrefs.HasKey( "sounds" ) )
			PlayerPrefs.SetInt( "sounds", 1 );
    }

    // Play a single clip through the sfx source.
    public void PlayClip( AudioClip clip, bool randPitch = true )
    {
		if ( !activated )
			return;
		if ( Pause.inst!=null && Pause.inst.IsPaused )
			return;
		if ( randPitch ) {
			float randomPitch = UnityEngine.Random.Range( lowPitchRange, highPitchRange );
			sfxSource.pitch = randomPitch;
		}
        sfxSource.PlayOneShot(clip);
    }

    // Play a random clip and a random pitch using the sfx source.
    public void RandomizeSfx( params AudioClip[] clips )
    {
		if ( !activated )
			return;
		if ( Pause.inst!=null && Pause.inst.IsPaused )
			return;
		// The integer Random.Range excludes its upper bound, so the index stays within 0 to
		// Length-1.
		int randomIndex = UnityEngine.Random.Range(0, clips.Length);
		
		float randomPitch = UnityEngine.Random.Range( lowPitchRange, highPitchRange );
        sfxSource.pitch = randomPitch;
        
        sfxSource.PlayOneShot(clips[randomIndex]);
    }

	// switch enabled/disabled
	public void SwitchActivated() {
		// The preference is flipped first, so the volume below follows the new setting.
		PlayerPrefs.SetInt( "sounds", activated ? 0 : 1 );
		sfxSource.volume = activated ? 1f : 0f;

		if ( switchedEvent!=null )
			switchedEvent();
	}

	public void PlayClipIncrease( AudioClip clip ) {
			// Rapid repeats of the same clip, within maxIncDelay seconds, climb in pitch. With the
			// defaults the first play is 0.95+0.05=1.0, and the next quick one reaches the 1.05
			// cap. Any other clip or a longer gap restarts the climb from lowPitchRange.
			if (clip!=increaseClip || Time.time-lastTimePlay>maxIncDelay) 
				sfxSource.pitch = lowPitchRange;
		increaseClip = clip;
		sfxSource.pitch += pitchIncVal;
		if ( sfxSource.pitch>highPitchRange )
			sfxSource.pitch = highPitchRange;

		// The time is recorded even if PlayClip then skips playback because sound is off or the
		// game is paused.
		lastTimePlay = Time.time;

		// played clip
		PlayClip( clip, false );
	}
}
