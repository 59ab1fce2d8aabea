/*
 * Each frame, fills the bar from the assigned character's health and floats it beside the
 * character; with none assigned it empties the bar and hides ultraCratesHolder.
 */
using UnityEngine.UI;
using UnityEngine;

public class HealthBar : MonoBehaviour {
	public Image barImg;
	public Sprite nobodySpr;
	public Transform ultraCratesHolder;
	private Character myChar;

	// Update is called once per frame
	void Update () {
		if (myChar!=null){
			barImg.fillAmount = myChar.healthPerc;
			if (!ultraCratesHolder.gameObject.activeInHierarchy){ultraCratesHolder.gameObject.SetActive(true);}
			// The offset is side × size.x × 3.6 along x, so side -1 with size.x 0.5 puts the bar
			// 1.8 units left.
			transform.position = 
				myChar.transform.position+
					Vector3.right*myChar.side*
					myChar.getSize().x*2f*1.8f;
		}else{
			barImg.fillAmount = 0;
			if (ultraCratesHolder.gameObject.activeInHierarchy){ultraCratesHolder.gameObject.SetActive(false);}
		}
	}

	public void setCharacter(Character ch){
		myChar = ch;
	}
}
