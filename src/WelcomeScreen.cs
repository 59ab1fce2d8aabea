/*
 * Drives the title menu panel. Animator triggers fade it, and a static ready flag, set by
 * readyToUse and cleared by turnOff, gates the buttons. Next, options and credits each play the
 * button sound, fade this panel out and fade the chosen panel in. Escape quits the application
 * once the panel is ready.
 */
using UnityEngine;

public class WelcomeScreen : MonoBehaviour
{
    public Animator myAnim;
    public static WelcomeScreen inst = null;
    private static bool isReady;
    public AudioClip goInSound, goOutSound;

    public static bool ready
    {
        get { return isReady; }
    }
    public void readyToUse()
    {
        isReady = true;
    }
    void Awake()
    {
        inst = this;
    }

	void Start ()
    {
        EscapeButton.inst.escapeDownEvent += onEscape;
	}
    private void onEscape()
    {
        if (!isReady) return;
        // Application.Quit does nothing when running inside the Unity editor.
        Application.Quit();
    }

    public void turnOn()
    {
        myAnim.SetTrigger("fadein");
    }
    public void turnOff()
    {
        // Clearing the flag before the fade stops a second press from starting another transition.
        isReady = false;
        myAnim.SetTrigger("fadeout");
    }
    public void goNext()
    {
        if (!isReady) return;
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound);
        turnOff();
        ModeScreen.inst.turnOn();
    }
    public void goOptions()
    {
        if (!isReady) return;
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound);
        turnOff();
        OptionsScreen.inst.turnOn();
    }
    public void goCredits()
    {
        if (!isReady) return;
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound);
        turnOff();
        CreditsScreen.inst.turnOn();
    }
    public void goGameCenter()
    {
        if(!isReady) return;
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound);
    }
    public void goGooglePlayThing()
    {
        if (!isReady) return;
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound);
    }
}
