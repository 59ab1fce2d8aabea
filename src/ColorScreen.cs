/*
 * Tints a UI Image with a colour for a given number of seconds, either holding its alpha or fading
 * it down linearly, then makes the image transparent. Starting a new tint stops the one still
 * running, so only one tint plays at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class ColorScreen : MonoBehaviour
{
	public static ColorScreen inst;

	public Image image;

	IEnumerator colorProcess;


	void Awake() {
		inst = this;
	}

	public void MakeColor(Color c, float duration, bool fade) {
		if( colorProcess != null ) {
			StopCoroutine(colorProcess);
		}
		colorProcess = showColor(c, duration, fade);
		StartCoroutine(colorProcess);
	}

	IEnumerator showColor(Color c, float duration, bool fade) {
		for( float t = 0; t < duration; t += Time.deltaTime ) {
			// fading takes the alpha down with time; otherwise the colour holds until the cut
			image.color = new Color(c.r, c.g, c.b, fade ? c.a * (1 - t / duration) : c.a);
			yield return null;
		}
		image.color = new Color(c.r, c.g, c.b, 0);
	}
}
