/*
 * Holds the player's chosen mode, level and pair of characters. Start picks the default mode and
 * level cells. The next buttons are enabled only while the chosen level, or both chosen
 * characters, are unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayLevelStuff : MonoBehaviour
{
	public static PlayLevelStuff inst;
	public ModeCell defModeCell;
	public RectTransform lvlBorder;
	public LevelCell defLevelCell;
	public Image levelNextButton;
	public Image charNextButton;

	Level levelToPlay;
	LevelCell lvlCellTapped;
	modeType modeToPlay;
	ModeCell modeCellTapped;
	Character leftChar;
	Character rightChar;

	void Awake () {
		inst = this;
	}

	void Start () {
		modeCellTapped = null;
		lvlCellTapped = null;
		levelToPlay = null;
		lvlBorder.gameObject.SetActive(false);
		chooseMode(defModeCell);
		chooseLevel(defLevelCell);
	}

	public void chooseMode (ModeCell _cell) {
		// This is null on the first call from Start, so there is nothing to unselect yet.
		if (modeCellTapped != null) {
			modeCellTapped.unselect();
		}
		modeCellTapped = _cell;
		modeCellTapped.select();
		modeToPlay = _cell.myModeType;

		// The choice is also passed to Mode.inst, so the game mode changes as soon as a cell is
		// tapped.
		Mode.inst.setMode(_cell.myModeType);
	}

	public void chooseLevel (LevelCell _cell) {
		// Start hides the border and clears levelToPlay, so the first pick is the one that shows
		// it.
		if (levelToPlay == null) {
			lvlBorder.gameObject.SetActive(true);
		}
		lvlCellTapped = _cell;
		levelToPlay = _cell.myLevel;
		lvlBorder.transform.SetParent(_cell.transform);
		// Moving the border under the tapped cell and zeroing x and y centres it on that cell,
		// while its own z stays the same.
		lvlBorder.localPosition = new Vector3(0,0,lvlBorder.localPosition.z);
		levelNextButton.enabled = levelToPlay.unlocked;
	}

	public void setLeftChar (Character ch) {
		leftChar = ch;
	}

	public void setRightChar (Character ch) {
		rightChar = ch;
	}

	void Update() {
		// Both setLeftChar and setRightChar must have run before the first Update, because this
		// line reads both characters.
		if (leftChar.unlocked && rightChar.unlocked) {
			charNextButton.enabled = true;
		} else {
			charNextButton.enabled = false;
		}
	}

	public string levelToPlayName {
		get {
			return levelToPlay.lvlName;
		}
	}
}
