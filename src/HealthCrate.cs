/*
 * When its Damagable is destroyed, heals whichever Character last damaged it by healVal; if
 * nothing was credited, nothing happens.
 */
using UnityEngine;

public class HealthCrate : MonoBehaviour
{
    public Damagable myDamage;

    public float healVal = 1;

    void Awake()
    {
        // Handlers are hooked once in Awake and stay attached for the object's lifetime.
        myDamage.resetAction += onReset;
        myDamage.damagedEvent += onDamaged;
        myDamage.destroyedEvent += onDestroyed;
    }
    void onReset()
    {
    }
    void onDamaged()
    {
    }

    public void onDestroyed()
    {
        Character lastDamager = myDamage.lastDamager;

        if (lastDamager != null)
        {
            lastDamager.myDamage.Heal(healVal);
        }
    }
}
