/*
 * Sets the orthographic size so the view always shows targetWidth/pixelsToUnits world units
 * across, 9.6 by default, in play mode and in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleWidthCamera : MonoBehaviour {

	public Camera cam;

	public int targetWidth = 960;

	public float pixelsToUnits = 100;

	private void Awake() {
		// On a 1080x1920 screen: 960/1080*1920 rounds to 1707, giving a size of 8.535.
		int toH = Mathf.RoundToInt( (float)targetWidth/Screen.width * Screen.height );
		cam.orthographicSize = toH / pixelsToUnits / 2;
	}

	private void Update() {
		int toH = Mathf.RoundToInt( (float)targetWidth/Screen.width * Screen.height );
		cam.orthographicSize = toH / pixelsToUnits / 2;
	}
}
