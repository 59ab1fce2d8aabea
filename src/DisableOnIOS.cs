/*
 * Does nothing; its Start is empty.
 */
using UnityEngine;

public class DisableOnIOS : MonoBehaviour
{

	void Start()
    {
		
	}
}
