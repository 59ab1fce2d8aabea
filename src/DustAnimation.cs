/*
 * Places a dust puff and plays the animation whose name matches the enum value, "jump" or "land".
 */
using UnityEngine;

public class DustAnimation : MonoBehaviour
{
    public SimpleAnimator anim;
    public enum AnimType
    {
        jump, land
    }
    public void init(AnimType type, Vector3 pos)
    {
        transform.position = pos;
        anim.Play(type.ToString());
        anim.finishedAnim += onFinishedAnim;
    }
    void onFinishedAnim()
    {
        // Only unhooks itself, so the object stays where it is after the animation.
        anim.finishedAnim -= onFinishedAnim;
    }
    public void stop()
    {
        anim.Stop();
    }
}
