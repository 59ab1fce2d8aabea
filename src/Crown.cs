/*
 * Drops a crown onto a winning character and keeps it one unit above that character as the
 * character moves. Update sets the velocity in proportion to the remaining offset, so the crown
 * slows as it gets close.
 */
using UnityEngine;

public class Crown : MonoBehaviour
{
		public static Crown inst;
		private float speed = 1;
		private Vector3 velocity;
		private Vector3 startPos;
		private Vector3 targPos;
		private Character winChar;

		void Awake ()
		{
				inst = this;
		}

		void Start ()
		{
				// Parks the crown at (100,100) until init is called.
				transform.position = Vector2.one * 100;
				targPos = transform.position;
				velocity = Vector3.zero;
		}

		public void init (Character _winChar)
		{

				winChar = _winChar;
				startPos = _winChar.transform.position;
				// One unit above the top of the view, since the camera's height is its
				// orthographic size, which is half the view height.
				startPos.y = Cam.inst.tr.position.y + Cam.inst.height + 1;
				transform.position = startPos;
				targPos = startPos;
				targPos.y = _winChar.transform.position.y + 1;
		}

		void Update ()
		{
				if (winChar != null) {					
						targPos.y = winChar.transform.position.y + 1;
				}

				velocity = (targPos - transform.position) * speed;
				Debug.DrawRay (transform.position, velocity, Color.magenta);
				transform.position += velocity * Time.deltaTime;
		}
}
