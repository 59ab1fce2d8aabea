/*
 * Persists the fullscreen state in PlayerPrefs and shows a matching icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullScreenBtn : MonoBehaviour {

	private Image myImage;
	public Sprite onSprite;
	public Sprite offSprite;

	void Awake(){
		myImage = GetComponent<Image>();
	}

	/// <summary>
	/// The first run stores 0 (windowed); each start applies the saved value.
	/// </summary>
	void Start(){
		if (!PlayerPrefs.HasKey("fullscreen")){
			PlayerPrefs.SetInt("fullscreen", 0);
			Screen.fullScreen = false;
		}
		Screen.fullScreen = fullscreenning();
	}

	void Update(){
		myImage.sprite = 
			Screen.fullScreen?onSprite:offSprite;
		// Whenever the actual screen mode differs from the pref, whether changed by push or
		// otherwise, the pref is rewritten to match.
		if (Screen.fullScreen!=fullscreenning()){
			PlayerPrefs.SetInt("fullscreen",Screen.fullScreen?1:0);
		}
	}

	public void push(){
		SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);
		Screen.fullScreen = !Screen.fullScreen;
	}

	private bool fullscreenning(){
		return PlayerPrefs.GetInt("fullscreen").Equals(1);
	}
}
