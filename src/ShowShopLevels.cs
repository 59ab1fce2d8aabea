/*
 * A shop button on the level selection screen. It shows the balance every frame. When that screen
 * is ready, it closes the screen and opens the shop set to return there.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowShopLevels : MonoBehaviour
{
	public static ShowShopLevels inst;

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
		if( !LevelSelScreen.ready )
			return;

		LevelSelScreen.inst.turnOff();
		ShopScreen.inst.turnOn( ShopScreen.ScreenOpenedFrom.levels );
	}

	public void pop() {
		myAnim.SetTrigger("pop");
	}
}
