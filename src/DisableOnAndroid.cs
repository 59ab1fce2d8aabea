/*
 * Deactivates the object it sits on as soon as it starts, in Android builds only.
 */
using UnityEngine;

public class DisableOnAndroid : MonoBehaviour
{
    void Start()
    {
#if UNITY_ANDROID
        gameObject.SetActive(false);
#endif
    }
}
