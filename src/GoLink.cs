using UnityEngine;

public class GoLink : MonoBehaviour
{
    /// <summary>
    /// Plays the button sound and then opens link with Application.OpenURL.
    /// </summary>
    public string link = "https://google.com";
    public void click()
    {
        SoundManager.inst.PlayClip(SoundManager.inst.btnSound);
        Application.OpenURL(link);
    }
}
