/*
 * Refreshes the low-tier price every frame; a press plays the button sound and starts that
 * purchase.
 */
using UnityEngine;
using UnityEngine.UI;


public class BuyLowAmountBtn : MonoBehaviour
{
	public Text priceText;


	void Update() {
		priceText.text = IAPShit.inst.getLowPrice();
	}

	public void pushStuff() {
		SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);
		IAPShit.inst.BuyLowAmount();
	}
}
