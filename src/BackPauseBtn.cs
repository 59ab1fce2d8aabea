/*
 * Handles the pause screen's back press: after the click it either shows a skippable ad and loads
 * "game" on finish, skip or failure, or bumps the counter when ads are on and loads at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackPauseBtn : MonoBehaviour{
    public void pushStuff(){
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);
        // This read of HaveToShowSkippable resets the counter to 0 whenever it reports true.
        if (UnlockForAd.inst.HaveToShowSkippable&&UnlockForAd.inst.HaveAds){
            UnlockForAd.inst.finishedAd += onFinishedAd;
            UnlockForAd.inst.skippedAd += onSkippedAd;
            UnlockForAd.inst.failedAd += onFailedAd;
            UnlockForAd.inst.ShowSkippableAd();
        }else{
            if (UnlockForAd.inst.HaveAds) UnlockForAd.inst.incSkippableAmount();
            doActualTransition();
        }
    }

    /// <summary>
    /// Detaches every handler, because the ad controller persists across scene loads.
    /// </summary>
    void unsubscribe(){
        UnlockForAd.inst.finishedAd -= onFinishedAd;
        UnlockForAd.inst.skippedAd -= onSkippedAd;
        UnlockForAd.inst.failedAd -= onFailedAd;
    }
    void onFinishedAd(){
        unsubscribe();
        doActualTransition();
    }
    void onSkippedAd(){
        unsubscribe();
        doActualTransition();
    }
    void onFailedAd(){
        unsubscribe();
        doActualTransition();
    }
    void doActualTransition(){
        SceneManager.LoadScene("game");
    }
}
