/*
 * Drives the level-select menu panel. Animator triggers fade it, and a static ready flag, set by
 * readyToUse and cleared by turnOff, gates navigation. Back, also bound to escape, returns to the
 * character panel. Next fades out and starts the game with the level name held by PlayLevelStuff.
 */
using UnityEngine;

public class LevelSelScreen : MonoBehaviour
{
    public Animator myAnim;
    public static LevelSelScreen inst = null;
    private static bool isReady;
    public AudioClip goInSound, goOutSound;

    public static bool ready
    {
        get { return isReady; }
    }
    public void readyToUse()
    {
        isReady = true;
    }
    void Awake()
    {
        inst = this;
    }

	void Start ()
    {
        EscapeButton.inst.escapeDownEvent += onEscape;
	}
    private void onEscape()
    {
        goBack();
    }

    public void turnOn()
    {
        myAnim.SetTrigger("fadein");
    }
    public void turnOff()
    {
        isReady = false;
        myAnim.SetTrigger("fadeout");
    }
    public void goBack()
    {
        // Input is ignored while the flag is cleared, so a second press after turnOff does
        // nothing.
        if (!isReady) return;
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound);
        turnOff();
        CharScreen.inst.turnOn();
    }
    public void goNext()
    {
        if (!isReady) return;
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound);
        turnOff();
        GameStarter.inst.startGame(PlayLevelStuff.inst.levelToPlayName);
    }
}
