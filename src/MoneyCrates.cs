/*
 * Keeps the coin balance in PlayerPrefs through a single persistent instance. It also keeps a gain
 * counter that addCrates updates only between startGaining and stopGaining. buyItem checks the
 * balance, stores 1 under the item's key and deducts the price; if coins are short, it shows a
 * message instead.
 */
using UnityEngine;


public class MoneyCrates : MonoBehaviour
{
	public static MoneyCrates inst;

	bool gaining = false;

	string currCratesAmountKey = "cratesnow";
	string gainCratesAmountKey = "cratesgain";


	public enum ShopItemType { Character, Level };


	void Awake() {
		if( inst == null ) {
			inst = this;
		}
		else if ( inst != this ) {
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);

		if( !PlayerPrefs.HasKey(currCratesAmountKey) ) {
			PlayerPrefs.SetInt(currCratesAmountKey, 0);
		}
	}


	public int latestGain {
		get {
			if( !PlayerPrefs.HasKey(gainCratesAmountKey) ) {
				PlayerPrefs.SetInt(gainCratesAmountKey, 0);
			}
			return PlayerPrefs.GetInt(gainCratesAmountKey);
		}
	}
	public int crateAmount {
		get {
			if( !PlayerPrefs.HasKey(currCratesAmountKey) ) {
				PlayerPrefs.SetInt(currCratesAmountKey, 0);
			}
			return PlayerPrefs.GetInt(currCratesAmountKey);
		}
	}

	public void addCrates(int amount) {
		PlayerPrefs.SetInt(currCratesAmountKey, crateAmount+amount);

		if( gaining ) {
			PlayerPrefs.SetInt(gainCratesAmountKey, latestGain+amount);
		}
	}

	public bool removeCrates(int amount) {
		if( canSpendAmount(amount) ) {
			PlayerPrefs.SetInt(currCratesAmountKey, crateAmount-amount);
			return true;
		}

		return false;
	}

	public bool canSpendAmount(int amount) {
		// Example: a balance of 10 allows spending 10 but not 11; zero or negative amounts always
		// pass.
		return crateAmount-amount>=0;
	}

	public void doubleGainAmount() {
		// Adds latestGain again; if gaining is still on, addCrates also adds this amount to
		// latestGain.
		addCrates( latestGain );
	}

	public void startGaining() {
		PlayerPrefs.SetInt(gainCratesAmountKey, 0);
		gaining = true;
	}
	public void stopGaining() {
		gaining = false;
	}

	public bool buyItem(string keyToBuy, ShopItemType itemType, int price) {
		if( canSpendAmount(price) ) {
			PlayerPrefs.SetInt(keyToBuy, 1);
			removeCrates(price);

			return true;
		}
		else {
			Message.inst.showMsg("NOT ENOUGH COINS");

			return false;
		}
	}

}
