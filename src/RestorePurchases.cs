/*
 * Plays the button sound, then asks IAPShit to restore purchases.
 */
using UnityEngine;

public class RestorePurchases : MonoBehaviour {

	public void clickme()
	{
		SoundManager.inst.PlayClip(SoundManager.inst.btnSound,true);
		IAPShit.inst.RestorePurchases();
	}
}
