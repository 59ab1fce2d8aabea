/*
 * Seeds the "buyall" pref with 0, then hides the button at start or after a purchase attempt
 * whenever IAPShit.inst.boughtall is set.
 */
using UnityEngine;

public class IAPBtn : MonoBehaviour {

    void Start(){
        if (!PlayerPrefs.HasKey("buyall")) PlayerPrefs.SetInt("buyall",0);
        if (IAPShit.inst.boughtall){
            gameObject.SetActive(false);
        }
    }

    public void pushStuff(){
        IAPShit.inst.BuyEverything();

        if (IAPShit.inst.boughtall){
            gameObject.SetActive(false);
        }
    }
}
