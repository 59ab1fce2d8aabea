/*
 * A shop button on the character screen. It shows the balance every frame. When that screen is
 * ready, it closes the screen and opens the shop set to return there.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowShopChars : MonoBehaviour
{
	public static ShowShopChars inst;

	public Text currAmountText;
	public Animator myAnim;


	void Awake() {
		inst = this;
	}

	public void Update() {
		currAmountText.text = MoneyCrates.inst.crateAmount.ToString("0");
	}

	public void click() {
		SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);

		// The button sound has already played even when this returns early.
		if( !CharScreen.ready )
			return;

		CharScreen.inst.turnOff();
		ShopScreen.inst.turnOn( ShopScreen.ScreenOpenedFrom.chars );
	}

	public void pop() {
		myAnim.SetTrigger("pop");
	}
}
