/*
 * Drives the credits menu panel. Animator triggers fade it in and out, and goBack, which the
 * escape button also calls, plays the button sound, fades this panel out and fades the welcome
 * panel in.
 */
using UnityEngine;

public class CreditsScreen : MonoBehaviour
{
    public Animator myAnim;
    public static CreditsScreen inst = null;
    /// <summary>
    /// The flag is static, so all instances share it. turnOff clears it, and back presses are then
    /// ignored until readyToUse sets it again.
    /// </summary>
    private static bool isReady;
    public AudioClip goInSound, goOutSound;

    public static bool ready
    {
        get { return isReady; }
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
        goBack();
    }

    public void readyToUse()
    {
        isReady = true;
    }
    public void turnOn()
    {
        myAnim.SetTrigger("fadein");
    }
    public void turnOff()
    {
        isReady = false;
        myAnim.SetTrigger("fadeout");
    }
    public void goBack()
    {
        if (!isReady) return;
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound);
        turnOff();
        WelcomeScreen.inst.turnOn();
    }
}
