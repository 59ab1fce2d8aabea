/*
 * While enabled, sets this object's AudioSource to full volume or silence each time the sound
 * manager's switch event fires.
 */
using UnityEngine;


public class ChangeVolOnSoundSwitch : MonoBehaviour
{
	void OnEnable() {
		SoundManager.inst.switchedEvent += onSwitched;
	}
	void OnDisable() {
		SoundManager.inst.switchedEvent -= onSwitched;
	}

	void onSwitched() {
		GetComponent<AudioSource>().volume = SoundManager.inst.activated ? 1f : 0f;
	}

}
