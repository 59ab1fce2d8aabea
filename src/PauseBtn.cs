/*
 * On press, plays the click sound, then calls Pause.inst.pauseStuff.
 */
using UnityEngine;

public class PauseBtn : MonoBehaviour {

    public void pushStuff(){
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound, true);
        Pause.inst.pauseStuff();
    }
}
