/*
 * Keeps one ad controller that persists across scenes. It polls for a connection until Unity Ads
 * is initialized. On request it shows the skippable "video" or rewarded "rewardedVideo" placement
 * and turns the outcome into the finishedAd, skippedAd or failedAd event. Both placements report
 * through one callback, so a subscriber hears whichever ad is showing and must detach itself.
 * PlayerPrefs hold a counter of transitions without an ad, tested through HaveToShowSkippable, and
 * an ad-free flag that removeAds clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnlockForAd : MonoBehaviour{
    public static UnlockForAd inst;
    private bool unityAdsInitialized = false;
    public bool showingAd = false;

    private string androidGameID = "YOUR_ANDROID_GAME_ID";
    private string iosGameID = "YOUR_IOS_GAME_ID";

    private string skippableKey = "gomenuamount";
    private string hasAdsKey = "hasads";

    public event System.Action finishedAd;
    public event System.Action skippedAd;
    public event System.Action failedAd;

    /// <summary>
    /// The first instance becomes inst and a later duplicate destroys its own object, so ad state
    /// and event subscribers live on a single object that survives scene loads.
    /// </summary>
    void Awake(){
        if (inst == null){
            inst = this;
        }else{
            if (inst != this){
                Destroy(gameObject);
            }
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start(){
        StartCoroutine(checkInternetConnection());
    }

    /// <summary>
    /// Requests a page once per pass and initializes on the first error-free reply. Each pass is
    /// padded to at least timeCheck seconds, so a reply that took 0.2 s is followed by a 0.3 s wait
    /// before the retry.
    /// </summary>
    IEnumerator checkInternetConnection(){
        float timeCheck = 0.5f;//seconds
        while (!unityAdsInitialized) {
            WWW www = new WWW("http://google.com");
            float t1 = Time.fixedTime;
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                Advertisement.Initialize(androidGameID);
                unityAdsInitialized = true;
                Debug.Log("Ads Initialized. There is an internet connection!");
                break;
            } else {
                Debug.Log("Error with accessing internet connection: "+www.error);
            }
            float t2 = Time.fixedTime - t1;
            if (t2 < timeCheck) {//if it's not 0.5 seconds yet so this wouldn't spam requests for the Internet
                yield return new WaitForSeconds(timeCheck-t2);
            }
        }
        Debug.Log("Ads should be initialized for now: "+unityAdsInitialized);
    }

    public void ShowSkippableAd(){
        Debug.Log(string.Format("Platform is {0}supported\nUnity Ads {1}initialized", 
            Advertisement.isSupported ? string.Empty : "not ", 
            Advertisement.isInitialized ? string.Empty : "not "));

        // When the placement isn't ready this returns without reaching HandleShowResult, so none
        // of the three events fire and showingAd stays false.
        if (!Advertisement.IsReady("video")){
            Debug.Log(string.Format("Ads not ready for placement '{0}'", "video"));
            return;
        }

        var options = new ShowOptions { resultCallback = HandleShowResult };

        // showingAd is set before Show and cleared in HandleShowResult, which lets buttons refuse
        // a second request while an ad is up.
        showingAd = true;
        Advertisement.Show("video", options);
    }

    public void ShowRewardedAd(){
        Debug.Log(string.Format("Platform is {0}supported\nUnity Ads {1}initialized", 
            Advertisement.isSupported ? string.Empty : "not ", 
            Advertisement.isInitialized ? string.Empty : "not "));

        if (!Advertisement.IsReady("rewardedVideo")){
            Debug.Log(string.Format("Ads not ready for placement '{0}'", "rewardedVideo"));
            return;
        }

        var options = new ShowOptions { resultCallback = HandleShowResult };

        showingAd = true;
        Advertisement.Show("rewardedVideo", options);
    }

    void HandleShowResult(ShowResult result){
        switch (result){
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if (finishedAd != null) finishedAd();
                break;
            case ShowResult.Skipped:
                if (skippedAd != null) skippedAd();
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                if (failedAd != null) failedAd();
                Debug.LogError("The ad failed to be shown.");
                break;
        }

        showingAd = false;
    }


    /// <summary>
    /// Reading this has a side effect: at 5 or more it resets the counter to 0 and returns true.
    /// With one incSkippableAmount per ad-free transition, presses 1 to 5 raise the count to 5 and
    /// press 6 shows the ad.
    /// </summary>
    public bool HaveToShowSkippable{
        get{
            if (!PlayerPrefs.HasKey(skippableKey)) PlayerPrefs.SetInt(skippableKey,0);
            if (amountToShowSkippable>=5){
                Debug.Log("gotta show ad now");
                PlayerPrefs.SetInt(skippableKey,0);
                return true;
            }else{
                Debug.Log("not showing yet: "+amountToShowSkippable);
                return false;
            }
        }
    }
    int amountToShowSkippable{
        get{
            if (!PlayerPrefs.HasKey(skippableKey)) PlayerPrefs.SetInt(skippableKey,0);
            return PlayerPrefs.GetInt(skippableKey);
        }
    }
    public void incSkippableAmount(){
        PlayerPrefs.SetInt(skippableKey,amountToShowSkippable+1);
    }
    public bool HaveAds{
        get{
            // A missing key is seeded with 1, so ads stay on until removeAds writes 0.
            if (!PlayerPrefs.HasKey(hasAdsKey)) PlayerPrefs.SetInt(hasAdsKey,1);
            return PlayerPrefs.GetInt(hasAdsKey)==1;
        }
    }
    public void removeAds(){
        PlayerPrefs.SetInt(hasAdsKey,0);
    }
}
