using UnityEngine;


public class GetCoinsForAd : MonoBehaviour
{
	public void click() {
		SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);

		if( !UnlockForAd.inst.showingAd ) {
			UnlockForAd.inst.finishedAd += onFinishedAd;
			UnlockForAd.inst.ShowRewardedAd();
		}
	}

	void onFinishedAd() {
		UnlockForAd.inst.finishedAd -= onFinishedAd;

		MoneyCrates.inst.addCrates( 50 );
	}
}
