/*
 * Button handler that shows a rewarded ad and, once it finishes, doubles the crate gold and
 * updates the PvP or co-op game-over text.
 */
using UnityEngine;

public class DoubleScoreForAd : MonoBehaviour
{
    public bool pvp;
    public void click()
    {
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound);

        // Clicking while an ad is showing does nothing, so one click gives at most one reward.
        if (!UnlockForAd.inst.showingAd)
        {
            UnlockForAd.inst.finishedAd += onFinishedAd;
            UnlockForAd.inst.skippedAd += unsubscribe;
            UnlockForAd.inst.failedAd += unsubscribe;
            UnlockForAd.inst.ShowRewardedAd();
        }
    }
    // A skipped or failed ad unhooks the reward too, so a later ad doesn't double the gold.
    void unsubscribe()
    {
        UnlockForAd.inst.finishedAd -= onFinishedAd;
        UnlockForAd.inst.skippedAd -= unsubscribe;
        UnlockForAd.inst.failedAd -= unsubscribe;
    }
    void onFinishedAd()
    {
        // Unhooks first so a later ad does not run this reward again.
        unsubscribe();

        MoneyCrates.inst.doubleGainAmount();

        if (pvp)
        {
            GameOverStuff.inst.doubledCratesPvpGained(MoneyCrates.inst.latestGain * 2);
        }
        else
        {
            GameOverStuff.inst.doubledCratesCoopGained( MoneyCrates.inst.latestGain * 2);
        }
    }
}
