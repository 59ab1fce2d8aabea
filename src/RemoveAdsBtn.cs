/*
 * Ad-removal button; each frame it refreshes the price and hides its owner object once ads are
 * gone.
 */
using UnityEngine;
using UnityEngine.UI;


public class RemoveAdsBtn : MonoBehaviour
{
	public Transform owner;
	public Text priceText;


	public void click() {
		SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);
		IAPShit.inst.removeAds();
	}

	void Update() {
		if( !UnlockForAd.inst.HaveAds && gameObject.activeInHierarchy ) {
			owner.gameObject.SetActive(false);
		}

		priceText.text = IAPShit.inst.getRemoveAdsPrice();
	}
}
