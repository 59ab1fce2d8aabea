/*
 * Maps the left mouse button to the beam: releasing it stops the beam and pressing it starts it
 * again. Release is checked before press, so both in one frame leave the beam on.
 */
using UnityEngine;

public class LaserBeamControl : MonoBehaviour
{
		public Transform dirObj;
		public LaserBeam beam;

		void Update ()
		{

				if (Input.GetMouseButtonUp (0)) {
						beam.turnOff ();                                
				}

				if (Input.GetMouseButtonDown (0)) {
						beam.turnOn ();
				}

		}
}
