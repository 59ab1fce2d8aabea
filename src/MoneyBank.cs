/*
 * Keeps and shows the coin count for coop. The count starts at initAmountCoin and drops each time
 * a coin is carried off. At zero, the bank writes the kill count and play time and ends the coop
 * match. getCoin spawns a coin at the bank's position.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyBank : MonoBehaviour
{
		public static MoneyBank inst;
		public Coin coinInst;

		public Text textCoinAmount;
		public int initAmountCoin = 25;
		public Text gameOverField;
		private int coins = 25;

		void Awake ()
		{
				inst = this;
		}

		void Start ()
		{
				gameOverField.text = string.Empty;
				coins = initAmountCoin;
		}

		void Update ()
		{
				updateCoinAmountText ();
		}

		private void updateCoinAmountText ()
		{
				textCoinAmount.text = "$" + coins.ToString ("0");
		}

		public Coin getCoin ()
		{
				return Instantiate (coinInst, transform.position, Quaternion.identity);
		}

		public void loseCoin ()
		{
				if (Match.inst.IsOver) {
						return;
				}
				coins--;
				// Clamped, so the count shown never goes below zero.
				if (coins < 0) {
						coins = 0;
				}
				if (coins <= 0) {
						float playTime = Time.time - Match.inst.coopMatchStartTime;
						gameOverField.text = "Killed Thieves : " + ThiefManager.inst.killedThiefsAmount + "\nPlay Time: " + playTime.ToString ("0") + " sec";
						Match.inst.finishCoop ();
				}
		}

		public void restoreCoin ()
		{
				// Only caps the count at initAmountCoin; it never raises it.
				if (coins > initAmountCoin) {
						coins = initAmountCoin;
				}
		}
}
