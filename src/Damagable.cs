/*
 * Tracks a float health value for one object and raises events when it is hit, killed, healed or
 * reset. Every hit that lands also shakes the camera.
 */
using UnityEngine;
using System;

public class Damagable : MonoBehaviour {
	
	public Damagable myself;

	public Character lastDamager;

	public event Action destroyedEvent;

	public event Action damagedEvent;

	public event Action<Damagable> destroyedObjectEvent;

	public float maxHealth = 1f;

	[HideInInspector]
	public float health = 1;

	public event Action healedEvent;

	public event Action resetAction;

	public bool alive {
		get { return health > 0; }
	}

	public virtual bool Damage( float damageValue, Character damager = null ) {
		// returns TRUE if this action have killed me
		if ( !alive )
			return false;

		lastDamager = damager;

		health -= damageValue;

		// effect
		Cam.inst.Shake( 0.1f, 0.12f, Vector3.zero );


		if ( damagedEvent != null ) 
			damagedEvent();

		bool result = false;

		if ( health <= 0 ) {
			if ( destroyedEvent != null ) 
				destroyedEvent();
			if ( destroyedObjectEvent != null )
				destroyedObjectEvent( myself );
			result = true;
		}

		return result;
	}

	public virtual void Heal( float healValue ) {
		// Healing does nothing at full health, and the sum is clamped to [0, maxHealth].
		if ( health>=maxHealth )
			return;
		health = Mathf.Clamp( health + healValue, 0, maxHealth );
		if ( healedEvent != null )
			healedEvent();
	}


	/// <summary>
	/// Unity's editor also calls a method with this name when the component is added or reset in
	/// the inspector.
	/// </summary>
	public virtual void Reset() {
		health = maxHealth;
		if ( resetAction!=null )
			resetAction();
	}
}
