using UnityEngine;


public class GetCoinsForAd : MonoBehaviour
{
	public void click() {
		SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);

		if( !UnlockForAd.inst.showingAd ) {
			UnlockForAd.inst.finishedAd += onFinishedAd;
			UnlockForAd.inst.skippedAd += unsubscribe;
			UnlockForAd.inst.failedAd += unsubscribe;
			UnlockForAd.inst.ShowRewardedAd();
		}
	}

	// A skipped or failed ad unhooks it too, so a later ad grants the coins once.
	void unsubscribe() {
		UnlockForAd.inst.finishedAd -= onFinishedAd;
		UnlockForAd.inst.skippedAd -= unsubscribe;
		UnlockForAd.inst.failedAd -= unsubscribe;
	}

	void onFinishedAd() {
		unsubscribe();

		MoneyCrates.inst.addCrates( 50 );
	}
}
