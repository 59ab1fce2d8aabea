/*
 * Base for characters placed by a Spawner. Init positions the character, resets its Damagable,
 * finds the shield and low-health indicators whose tags end in the prefix, and subscribes to its
 * damage events. onDamaged and onHealed switch those indicators as health crosses 2 and 1.
 * onDestroyed detaches all three handlers and clears alive.
 */
using UnityEngine;

public class BaseChar : MonoBehaviour {
    [Header("SET UP MANUALLY")]
    public Damagable myDamage;
    public BaseChar myself;
    protected Vector3 size;

    [HideInInspector]
    public string prefix;

    [HideInInspector]
    public Spawner mySpawner;
    protected ShieldVisual myShield;
    protected LowHealth myLowHealth;

    [HideInInspector]
    public bool alive = true;

    public Transform tr { get { return transform; } }

    protected virtual void Awake() {
        // Half-extents of the collider, cached once here. getSize returns them, and Shoot.getSize
        // forwards them.
        size = GetComponent<Collider2D>().bounds.extents;
    }

    protected virtual void Start() {
        alive = true;
    }

    protected virtual void Update() {

    }

    protected virtual void FixedUpdate() {

    }

    public virtual void Init(Vector3 pos, string _prefix, Spawner _mySpawner) {
        prefix = _prefix;
        mySpawner = _mySpawner;
        transform.position = pos;
        alive = true;
        myDamage.Reset();

        // The indicators are found by tag, so a scene object tagged "Shield" plus the prefix must
        // exist; for example, prefix "01" needs the tag "Shield01".
        myShield = GameObject.FindGameObjectWithTag("Shield" + prefix).GetComponent<ShieldVisual>();
        myShield.reset();

        myLowHealth = GameObject.FindGameObjectWithTag("LowHealth" + prefix).GetComponent<LowHealth>();
        myLowHealth.reset();

        myDamage.damagedEvent += onDamaged;
        myDamage.destroyedEvent += onDestroyed;
        myDamage.healedEvent += onHealed;
    }

    public virtual void onDamaged() {
        // Example: when health falls from 3 to 2 the shield shows damage, and when it falls to 1
        // low health shows too. The damaged flags stop repeat calls.
        if (myDamage.health <= 2 && !myShield.damaged) {
            myShield.damage();
        }

        if (myDamage.health <= 1 && !myLowHealth.damaged) {
            myLowHealth.damage();
        }
    }

    public virtual void onDestroyed() {
        myDamage.destroyedEvent -= onDestroyed;
        myDamage.damagedEvent -= onDamaged;
        myDamage.healedEvent -= onHealed;

        alive = false;
    }

    public virtual void onHealed() {
        if (myDamage.health > 2 && myShield.damaged) {
            myShield.heal();
        }

        if (myDamage.health > 1 && myLowHealth.damaged) {
            myLowHealth.heal();
        }
    }

    public virtual void disable() {
        gameObject.SetActive(false);
    }

    protected virtual void OnTriggerEnter2D(Collider2D otherCol) {

    }

    protected virtual void OnCollisionEnter2D(Collision2D otherCol) {

    }

    public Vector3 getSize() {
        return size;
    }
}
