/*
 * Toggles sound through SoundManager, playing the click before the switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundsBtn : MonoBehaviour {
	private Image myImage;
	public Sprite onSprite;
	public Sprite offSprite;

	void Awake(){
		myImage = GetComponent<Image>();
	}

	/// <summary>
	/// The sprite is refreshed every frame, so the icon follows the setting however it changes.
	/// </summary>
	void Update(){
		myImage.sprite = 
			SoundManager.inst.activated?onSprite:offSprite;
	}

	public void push(){
		SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);
		SoundManager.inst.SwitchActivated();
	}
}
