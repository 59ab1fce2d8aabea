/*
 * Writes the current coin balance into its text every frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class PrintCurrCratesAmount : MonoBehaviour
{
	public Text myText;


	void Update() {
		myText.text = MoneyCrates.inst.crateAmount.ToString("0");
	}
}
