/*
 * Lets the player page through a list of characters for one side of the match. switchChar moves
 * the index, updates the arrow buttons and portrait, and hands the pick to PlayLevelStuff for the
 * left or right slot. It also saves the character's name in PlayerPrefs under a side-specific key.
 * Every frame, Update shows a lock overlay with the price while the current character is locked,
 * and unlockCurrChar tries to buy it with crates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChooseChar : MonoBehaviour {
    public Image portraitImg;
    public Image prevBtn;
    public Image nextBtn;
    
    public List<Character> chars = new List<Character>();
    private int currCharInd;
    public bool isLeft;

    private Character currChar;

    public Image myBlockImg;
    public Text myBlockText;
    void Start()
    {
        // A step of 0 selects and registers the first character at startup.
        currCharInd = 0;
        switchChar(0);
    }

    void Update()
    {
        if(currChar.unlocked)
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

        myBlockText.text = "TAP TO UNLOCK FOR " + currChar.price +" CRATES";
    }

    public void hideBlock()
    {
        myBlockImg.enabled = false;
        myBlockText.gameObject.SetActive(false);
    }

    public void switchChar(int amount)
    {
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound);

        // Stepping past the end wraps around: with 3 characters, (2 + 1) % 3 = 0.
        currCharInd = (currCharInd + amount)%chars.Count;
        
        // The previous arrow hides on the first entry and the next arrow on the last.
        if(currCharInd == 0)
        {
            prevBtn.enabled = false;
        }
        else if(!prevBtn.enabled)
        {
            prevBtn.enabled = true;
        }

        if (currCharInd == chars.Count - 1)
        {
            nextBtn.enabled = false;
        }
        else if (!nextBtn.enabled)
        {
            nextBtn.enabled = true;
        }

        

        currChar = chars[currCharInd];
        portraitImg.sprite = currChar.portrait;

        if (isLeft)
        {
            PlayLevelStuff.inst.setLeftChar(currChar);
        }
        else
        {
            PlayLevelStuff.inst.setRightChar(currChar);
        }

        PlayerPrefs.SetString(plPrefsInstName, currChar.charName);
    }

    public void unlockCurrChar()
    {
        // A failed purchase opens the shop and plays the no-money sound. Update re-checks unlocked
        // every frame to decide the overlay.
        bool couldBuy = MoneyCrates.inst.buyItem(currChar.storeKey, MoneyCrates.ShopItemType.Character, currChar.price);

        if(!couldBuy)
        {
            ShowShopChars.inst.pop();
            SoundManager.inst.PlayClip(SoundManager.inst.nomoneySound);
        }
        else
        {
            SoundManager.inst.PlayClip(SoundManager.inst.unlockedSound);
        }
    }

    string plPrefsInstName
    {
        get
        {
            return isLeft ? "leftCharName" : "rightCharName";
        }
    }
}
