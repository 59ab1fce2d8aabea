/*
 * A shop screen that fades in when opened from the character or level screen and remembers which
 * one. Back or the escape key fades it out and reopens that screen. Input is ignored until
 * readyToUse sets the static ready flag, and turnOff clears the flag, so back works once per
 * opening.
 */
using UnityEngine;


public class ShopScreen : MonoBehaviour
{
	public enum ScreenOpenedFrom { chars, levels };


	public static ShopScreen inst=null;

	public Animator myAnim;
	public ShopKeeper shopkeeper;

	static bool isReady = false;

	public AudioClip goInSound;
	public AudioClip goOutSound;

	ScreenOpenedFrom prevScreen;


	public static bool ready {
		get {
			return isReady;
		}
	}

	public void readyToUse() {
		isReady = true;

		shopkeeper.sayHi();
	}

	void Awake() {
		inst = this;
	}

	void Start() {
		EscapeButton.inst.escapeDownEvent += onEscape;
	}

	void onEscape() {
		goBack();
	}

	public void turnOn(ScreenOpenedFrom incomeScreen) {
		prevScreen = incomeScreen;
		myAnim.SetTrigger("fadein");
	}
	public void turnOff() {
		isReady = false;

		myAnim.SetTrigger("fadeout");
	}

	public void goBack() {
		if( !isReady )
			return;

		SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);

		turnOff();

		// Before any turnOn, prevScreen holds its default, chars.
		if( prevScreen.Equals(ScreenOpenedFrom.chars) ) {
			CharScreen.inst.turnOn();
		}
		else if( prevScreen.Equals(ScreenOpenedFrom.levels) ) {
			LevelSelScreen.inst.turnOn();
		}
		else {
			WelcomeScreen.inst.turnOn();
		}
	}
}
