/*
 * Shows an ultra's name on a sign that destroys itself after delayTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningSign : MonoBehaviour {

	public Text ultraText;
	public void init(float delayTime, string ultraName)
	{
		ultraText.text = ultraName;
		Invoke ("destroyme", delayTime);
	}
	void destroyme()
	{
		Destroy (gameObject);
	}
}
