/*
 * Runs the character-select screen as a singleton: navigation works only while a static ready flag
 * is set, readyToUse sets it, and turnOff clears it. The escape button and goBack lead to the mode
 * screen, and goNext leads to the level screen.
 */
using UnityEngine;

public class CharScreen : MonoBehaviour
{
    public static bool ready
    {
        get { return isReady; }
    }

	public Animator myAnim;
	public static CharScreen inst = null;
	private static bool isReady;
	public AudioClip goInSound;
	public AudioClip goOutSound;

	public void readyToUse (){
		isReady = true;
	}

	void Awake (){
		inst = this;
	}

	void Start (){
		EscapeButton.inst.escapeDownEvent += onEscape;
	}

	void onEscape (){
		goBack();
	}

	public void turnOn (){
		myAnim.SetTrigger("fadein");
	}

	public void turnOff (){
		// The flag is cleared before the fade starts, so later taps or escape presses do nothing
		// until readyToUse runs again.
		isReady = false;
		myAnim.SetTrigger("fadeout");
	}

	public void goBack (){
		if (!isReady) {
			return;
		}
		SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);
		turnOff();
        ModeScreen.inst.turnOn();
	}

	public void goNext(){
		if (!isReady) {
			return;
		}
		SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);
		turnOff();
        LevelSelScreen.inst.turnOn();
	}
}
