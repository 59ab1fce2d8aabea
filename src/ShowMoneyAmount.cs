/*
 * Writes the current coin balance into its text every frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowMoneyAmount : MonoBehaviour
{
	public Text currAmountText;


	public void Update() {
		currAmountText.text = MoneyCrates.inst.crateAmount.ToString("0");
	}
}
