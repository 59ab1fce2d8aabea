/*
 * Raises escapeDownEvent on each frame the Escape key goes down; Awake makes the newest instance
 * inst.
 */
using UnityEngine;

public class EscapeButton : MonoBehaviour {
	public static EscapeButton inst; 
	public event System.Action escapeDownEvent;

	void Awake(){
		inst = this;
	}
	void Update(){
		if (Input.GetKeyDown(KeyCode.Escape)){
			if (escapeDownEvent!=null) escapeDownEvent();
		}
	}
}
