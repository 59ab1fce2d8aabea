/*
 * When the ad counter is due and ads are on, plays the click, shows a skippable ad and loads the
 * "game" scene once any outcome arrives. Otherwise it bumps the counter (only with ads on) and
 * loads the scene at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackGameBtn : MonoBehaviour {

    public void pushStuff(){
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);

        // HaveToShowSkippable is read first and resets the counter whenever it returns true.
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
    /// The controller outlives this scene, so all three handlers are removed before the transition
    /// to keep later ads from calling back here.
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
