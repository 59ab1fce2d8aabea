/*
 * Base for obstacles backed by a Damagable. Start connects its damage and destroy events to
 * virtual handlers that subclasses override, and alive passes on the Damagable's state.
 */
using UnityEngine;

[RequireComponent (typeof(Collider))]
public class Obstacle : MonoBehaviour
{
		public Damagable myDamage;

		public bool alive {
				get { return myDamage.alive; }
		}

		virtual protected void onDamaged ()
		{
		}

		virtual protected void onDestroyed ()
		{
		}

		void Start ()
		{
				myDamage.damagedEvent += onDamaged;
				myDamage.destroyedEvent += onDestroyed;
		}
}
