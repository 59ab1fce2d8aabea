/*
 * Shows a rewarded ad and, when it finishes, writes 1 under the key given to init, then hides the
 * button.
 */
using UnityEngine;

public class AdBtn : MonoBehaviour {
	protected string keyToUnlock = string.Empty;

    public void pushStuff(){
        // The showingAd check stops a second subscription while an ad is already playing.
        if (!UnlockForAd.inst.showingAd){
            UnlockForAd.inst.finishedAd += onFinishedAd;
            UnlockForAd.inst.skippedAd += unsubscribe;
            UnlockForAd.inst.failedAd += unsubscribe;
            UnlockForAd.inst.ShowRewardedAd();
        }
    }

    // A skipped or failed ad unhooks this button too, so another button's ad doesn't unlock it.
    void unsubscribe(){
        UnlockForAd.inst.finishedAd -= onFinishedAd;
        UnlockForAd.inst.skippedAd -= unsubscribe;
        UnlockForAd.inst.failedAd -= unsubscribe;
    }

    protected virtual void onFinishedAd(){
        unsubscribe();
        //access unlocking
        PlayerPrefs.SetInt(keyToUnlock,1);
        
        gameObject.SetActive(false);
    }

	public virtual void init(string unlockKey){
		keyToUnlock = unlockKey;
	}
}
