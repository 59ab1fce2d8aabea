/*
 * An obstacle that plays the damage sound when hit, and when destroyed plays it as well and
 * deactivates its GameObject.
 */
using UnityEngine;

public class DestObstacle : Obstacle
{
		protected override void onDamaged ()
		{
				SoundManager.inst.PlayClip (SoundManager.inst.damageSound, true);
		}

		protected override void onDestroyed ()
		{
				SoundManager.inst.PlayClip (SoundManager.inst.damageSound, true);
				gameObject.SetActive (false);
		}
}
