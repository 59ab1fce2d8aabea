/*
 * Sets or clears the animator's active bool to show a crate icon as marked or unmarked.
 */
using UnityEngine;

public class UltraCrateIcon : MonoBehaviour
{
    public Animator animCtrl;

    public void mark()
    {
        animCtrl.SetBool("active", true);
    }
    public void unmark()
    {
        animCtrl.SetBool("active", false);
    }
}
