/*
 * Puts the given text in the shared message label and triggers its show animation.
 */
using UnityEngine;
using UnityEngine.UI;


public class Message : MonoBehaviour
{
	public static Message inst;

	public Animator myAnim;
	public Text msgText;


	void Awake() {
		inst = this;
	}

	public void showMsg(string msg) {
		msgText.text = msg;
		myAnim.SetTrigger("show");
	}
}
