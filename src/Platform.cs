/*
 * Caches the sprite's world-space half-size from its bounds at Start.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
		public SpriteRenderer sprRend;
		Vector3 size;

		void Start ()
		{
				size = sprRend.bounds.extents;
		}
}
