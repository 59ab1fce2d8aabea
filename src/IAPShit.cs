/*
 * Starts purchases through Billing and grants each product by its id when payment is confirmed or
 * a restore lists it. Crate packs go through MoneyCrates, ad removal through UnlockForAd, and the
 * buy-all flag is stored in PlayerPrefs, where boughtall reads it back. Only the first instance is
 * kept, and it survives scene loads.
 */
using UnityEngine;
using UnityEngine.Purchasing;


public class IAPShit : MonoBehaviour
{
	public static IAPShit inst;

	public string lowPrice;
	public string midPrice;
	public string removeAdsPrice;

	public int lowAmount;
	public int midAmount;


	void Awake() {
		if( inst != null && inst != this ) {
			Destroy(gameObject);
			return;
		}
		inst = this;

		DontDestroyOnLoad(gameObject);
	}

	public bool boughtall {
		get { return PlayerPrefs.GetInt("buyall") == 1; }
	}

	public string getLowPrice() {
		return lowPrice;
	}
	public string getMidPrice() {
		return midPrice;
	}
	public string getRemoveAdsPrice() {
		return removeAdsPrice;
	}

	public void BuyLowAmount() {
		buy("lowamount");
	}
	public void BuyMidAmount() {
		buy("midamount");
	}
	public void BuyEverything() {
		buy("buyall");
	}
	public void removeAds() {
		buy("noads");
	}

	public void RestorePurchases() {
		Billing.RestorePurchases(ids => {
			foreach( string id in ids ) {
				grant(id);
			}
		});
	}

	void buy(string id) {
		Billing.Purchase(id, paid => {
			if( paid ) {
				grant(id);
			}
		});
	}

	void grant(string id) {
		// An id not listed here grants nothing.
		switch( id ) {
			case "lowamount": MoneyCrates.inst.addCrates(lowAmount); break;
			case "midamount": MoneyCrates.inst.addCrates(midAmount); break;
			case "buyall": PlayerPrefs.SetInt("buyall", 1); break;
			case "noads": UnlockForAd.inst.removeAds(); break;
		}
	}
}
