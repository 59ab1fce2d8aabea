/*
 * Drives one level button: while myLevel is locked it shows a lock overlay with the crate price,
 * and it hides the overlay once the level is unlocked. It rechecks every frame, so a purchase
 * shows at once. push opens an unlocked level through PlayLevelStuff; otherwise it tries to buy
 * the level with crates, and on failure it plays a sound and opens the level shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCell : MonoBehaviour {
	public Level myLevel;
	public Image myBlockImg;
	public Text myBlockText;

	LevelCell myself;
	// Use this for initialization
	void Awake()
	{
		myself = GetComponent<LevelCell>();
	}
	void Start () {
		if(myLevel.unlocked)
		{
			hideBlock();
		}
		else
		{
			showBlock();	
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(myLevel.unlocked)
		{
			hideBlock();
		}
		else
		{
			showBlock();	
		}
	}

	public void showBlock()
	{
		myBlockImg.enabled = true;
		myBlockText.gameObject.SetActive(true);
		myBlockText.text = "TAP TO UNLOCK FOR "+myLevel.price+" CRATES";
	}

	public void hideBlock()
	{
		myBlockImg.enabled = false;
		myBlockText.gameObject.SetActive(false);
	}
	public void push()
	{
		if(myLevel.unlocked)
		{
			PlayLevelStuff.inst.chooseLevel( myself);
		}
		else
		{
			bool purchased = MoneyCrates.inst.buyItem(myLevel.storeKey, MoneyCrates.ShopItemType.Level, myLevel.price);
			if(!purchased)
			{
				SoundManager.inst.PlayClip(SoundManager.inst.nomoneySound, true);
				ShowShopLevels.inst.pop();
			}
			else
			{
				SoundManager.inst.PlayClip(SoundManager.inst.unlockedSound, true);
			}
		}
	}

}
