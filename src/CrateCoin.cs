/*
 * A coin pickup: collecting it grants a random number of crates, shows that number with the
 * collect animation and plays a sound; destroyme removes it.
 */
using UnityEngine;
using UnityEngine.UI;


public class CrateCoin : MonoBehaviour
{
	public Animator myAnim;
	public Text myAmountText;

	public AudioClip collectSound;

	int maxAmount = 1;


	public void init(bool immidiatelly, int _maxAmount) {
		maxAmount = _maxAmount;

		if( immidiatelly )
			collect();
	}

	void collect() {
		transform.rotation = Quaternion.identity;

		// Example: Random.value 0.42 with maxAmount 5 gives ceil(2.1) = 3; the range is 1 to
		// maxAmount, or 0 when value is exactly 0.
		float amnVal = Mathf.Ceil(Random.value*maxAmount);
		MoneyCrates.inst.addCrates( (int)amnVal );

		myAnim.SetTrigger("collect");

		myAmountText.text = amnVal.ToString("0");

		SoundManager.inst.PlayClip(collectSound, true);
	}

	public void destroyme() {
		Destroy(gameObject);
	}
}
