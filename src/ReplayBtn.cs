/*
 * Works like the back buttons, but the transition restarts play through
 * GameStarter.inst.restartGame instead of loading a scene. A due counter with ads on leads to a
 * skippable ad first, and any ad outcome restarts.
 */
using UnityEngine;

public class ReplayBtn : MonoBehaviour{

    public void pushStuff(){
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);

        // Reading HaveToShowSkippable here also resets the counter when it returns true.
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
    /// All three handlers are removed so a later ad can't restart the game from this button.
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
        GameStarter.inst.restartGame();
    }
}
