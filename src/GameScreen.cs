/*
 * Controls the in-match screen: it plays animator triggers on fade-in, pause, unpause and match
 * end, and handles the escape button. While a match runs, escape pauses. Once the match is over,
 * escape reloads the game scene. If a skippable ad is due and ads are available, the ad is shown
 * first, and the reload happens when it finishes, is skipped or fails.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameScreen : MonoBehaviour
{
    public Animator myAnim;
    public static GameScreen inst = null;
    private static bool isReady;

    public static bool ready
    {
        get { return isReady; }
    }
    public void readyToUse()
    {
        isReady = true;
    }
    #region DefaultStuff
    void Awake()
    {
        inst = this;
    }
    void Start()
    {
        EscapeButton.inst.escapeDownEvent += onEscape;
        Pause.inst.pauseEvent += onPause;
        Pause.inst.unpauseEvent += onUnPause;
        Match.inst.finishedMatchEvent += onFinishedMatch;

        myAnim.SetTrigger("fadein");
    }
    private void onEscape()
    {
        if (Match.inst.IsOver)
        {
            if (UnlockForAd.inst.HaveToShowSkippable && UnlockForAd.inst.HaveAds)
            {
                // All three outcome handlers are subscribed before the ad is shown, so whichever
                // one fires triggers the reload. Each handler unsubscribes all three, so a later
                // ad will not reload the scene again.
                UnlockForAd.inst.finishedAd += onFinishedAd;
                UnlockForAd.inst.skippedAd += onSkippedAd;
                UnlockForAd.inst.failedAd += onFailedAd;
                UnlockForAd.inst.ShowSkippableAd();
            }
            else
            {
                // When ads exist but no skippable one is due, the counter is incremented before
                // the reload.
                if (UnlockForAd.inst.HaveAds)
                    UnlockForAd.inst.incSkippableAmount();
                doActualTransition();
            }
        }
        else
        {
            Pause.inst.pauseStuff();
        }
    }

    /// <summary>
    /// Must remove all three handlers together, because only one outcome fires per ad.
    /// </summary>
    private void unsubscribe()
    {
        UnlockForAd.inst.finishedAd -= onFinishedAd;
        UnlockForAd.inst.skippedAd -= onSkippedAd;
        UnlockForAd.inst.failedAd -= onFailedAd;
    }

    private void onFinishedAd()
    {
        unsubscribe();
        doActualTransition();
    }
    private void onSkippedAd()
    {
        unsubscribe();
        doActualTransition();
    }
    private void onFailedAd()
    {
        unsubscribe();
        doActualTransition();
    }
    private void doActualTransition()
    {
        SceneManager.LoadScene("game");
    }

    void onPause()
    {
        myAnim.SetTrigger("pause");
    }
    void onUnPause()
    {
        myAnim.SetTrigger("unpause");
    }

    #endregion
    void onFinishedMatch()
    {
        myAnim.SetTrigger("gameover");
    }
}
