/*
 * Deactivates the object it sits on as soon as it starts.
 */
using UnityEngine;

public class DisableOnAndroid : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(false);
    }
}
