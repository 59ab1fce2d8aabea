/*
 * Applies a force at a given position to the assigned Rigidbody2D.
 */
using UnityEngine;

public class Pushable : MonoBehaviour {
	public Rigidbody2D rigBody;
	public void push(Vector3 _force, Vector3 _forcePos, ForceMode2D _forceMode)
	{
		rigBody.AddForceAtPosition(_force, _forcePos, _forceMode);
	}
}
