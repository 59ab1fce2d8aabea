/*
 * Plays the shopkeeper's greeting or thanks animation through animator triggers.
 */
using UnityEngine;


public class ShopKeeper : MonoBehaviour
{
	public Animator myAnim;


	public void sayThanks() {
		myAnim.SetTrigger("thanks");
	}
	public void sayHi() {
		myAnim.SetTrigger("hi");
	}
}
