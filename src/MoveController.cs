/*
 * Moves its object by a delta, stopped short by the colliders in collisionMask. Rays start a skin
 * inside the edges of the collider and the vertical ones reach a skin past the move, so a character
 * resting on ground keeps reporting below.
 */
using UnityEngine;

public class MoveController : MonoBehaviour
{
	public struct CollisionInfo
	{
		public bool above, below;
		public RaycastHit2D hitInfo;
	}

	public LayerMask collisionMask;
	public Collider2D col;
	public CollisionInfo collisions;

	const float skinWidth = 0.015f;
	const int rayCount = 4;

	void Start()
	{
		if (col == null)
		{
			col = GetComponent<Collider2D>();
		}
	}

	public void moveDeltaPosition(Vector3 delta)
	{
		Vector3 min = col.bounds.min + Vector3.one * skinWidth;
		Vector3 max = col.bounds.max - Vector3.one * skinWidth;
		collisions = new CollisionInfo();

		if (delta.x != 0)
		{
			float dirX = Mathf.Sign(delta.x);
			float length = Mathf.Abs(delta.x) + skinWidth;
			for (int i = 0; i < rayCount; i++)
			{
				Vector2 origin = new Vector2(dirX < 0 ? min.x : max.x, Mathf.Lerp(min.y, max.y, i / (rayCount - 1f)));
				RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.right * dirX, length, collisionMask);
				if (hit)
				{
					delta.x = (hit.distance - skinWidth) * dirX;
					length = hit.distance;
				}
			}
		}

		// with no upward move the rays look down, so standing keeps reporting below
		float dirY = delta.y > 0 ? 1 : -1;
		float lengthY = Mathf.Abs(delta.y) + skinWidth * 2;
		for (int i = 0; i < rayCount; i++)
		{
			Vector2 origin = new Vector2(Mathf.Lerp(min.x, max.x, i / (rayCount - 1f)) + delta.x, dirY < 0 ? min.y : max.y);
			RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.up * dirY, lengthY, collisionMask);
			if (hit)
			{
				delta.y = (hit.distance - skinWidth) * dirY;
				lengthY = hit.distance;
				collisions.below = dirY < 0;
				collisions.above = dirY > 0;
				collisions.hitInfo = hit;
			}
		}

		transform.position += delta;
	}
}
