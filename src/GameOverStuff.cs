/*
 * Fills in and shows one of two game-over panels, PvP or co-op, from MoneyCrates, Match and
 * ThiefManager. Showing one panel hides the other. The doubled… methods later overwrite the gold
 * line after a rewarded ad and hide that panel's double button, so one doubling is offered per
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverStuff : MonoBehaviour
{
    public static GameOverStuff inst;

    [Space(10), Header("PVP")]
    public GameObject pvpHandler;

    [Space(5)]
    public Text cratesAmountPvpText;
    public Transform doubleCratesPvpTr;
    public Text whoWonText;
    public Text whoWonName;
    public Image whoWonPortrait;

    [Space(10), Header("COOP")]
    public GameObject coopHandler;

    [Space(5)]
    public Text cratesAmountCoopText;
    public Transform doubleCratesCoopTr;
    public Text timeSurvivedText;
    public Text thievesKilledText;

    private void Awake()
    {
        inst = this;
    }
    private void Start()
    {
        // Both panels start hidden until a make… method is called.
        pvpHandler.SetActive(false);
        coopHandler.SetActive(false);
    }
    public void makePvpGameOver(bool _wonLeft, string _whoWonName, Sprite _whoWonPortrait)
    {
        coopHandler.SetActive(false);
        pvpHandler.SetActive(true);

        // In pvp mode the double-gold button is hidden when this panel is shown.
        if (Mode.inst.getCurrModeType().Equals(modeType.pvp))
        {
            doubleCratesPvpTr.gameObject.SetActive(false);
        }
        
        // Format "0" rounds the gain to a whole number, so 12.6 shows as "+13 GOLD".
        cratesAmountPvpText.text = "+" + MoneyCrates.inst.latestGain.ToString("0") + " GOLD";

        whoWonText.text = (_wonLeft ? "LEFT" : "RIGHT") + " player WINS";

        whoWonPortrait.sprite = _whoWonPortrait;
        whoWonName.text = "'" + _whoWonName + "'";
    }
    public void doubledCratesPvpGained(int _newAmount)
    {
        cratesAmountPvpText.text = "+" + _newAmount.ToString("0") + " GOLD";   

        doubleCratesPvpTr.gameObject.SetActive(false);
    }
    public void makeCoopGameOver()
    {
        pvpHandler.SetActive(false);
        coopHandler.SetActive(true);

        cratesAmountCoopText.text =  "+"+ MoneyCrates.inst.latestGain.ToString("0") + " GOLD";
        // Time since Match recorded the co-op start; at 50 seconds the line reads "Survived for 50
        // sec => 25 COINS".
        float surviveTime = Time.time - Match.inst.coopMatchStartTime;

        timeSurvivedText.text = "Survived for " + surviveTime.ToString("0") + " sec => " + (int)Mathf.Round(surviveTime / 2) + " COINS";

        thievesKilledText.text = "Killed "+ ThiefManager.inst.killedThiefsAmount + " thieves";
    }
    public void doubledCratesCoopGained(int _newAmount)
    {
        cratesAmountCoopText.text = "+" + _newAmount.ToString("0") + " GOLD";

        doubleCratesCoopTr.gameObject.SetActive(false);
    }
}
