/*
 * Refreshes the mid-tier price every frame; a press plays the button sound and starts that
 * purchase.
 */
using UnityEngine;
using UnityEngine.UI;


public class BuyMidAmountBtn : MonoBehaviour
{
	public Text priceText;


	void Update() {
		priceText.text = IAPShit.inst.getMidPrice();
	}

	public void pushStuff() {
		SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);
		IAPShit.inst.BuyMidAmount();
	}
}
