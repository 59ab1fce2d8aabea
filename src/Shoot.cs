/*
 * Weapon owned by a BaseChar. init sets the owner, the aim source and the collision mask, then
 * starts the shooting coroutine in a stopped state. startShooting and stopShooting set a flag that
 * the coroutine polls each frame; while the flag is set, the coroutine fires volleys of bulletInst
 * copies and then counts down the reload delay. Projectile.Init reads speed and accuracy, the
 * upgrade methods move values toward their limits, and reset restores the defaults.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Shoot : MonoBehaviour {
    [Header("SET UP MANUALLY")]
    public Shoot myself;
    public SimpleAnimator canShootAnim;

    [Space(20)]
    public Projectile bulletInst;
    public LayerMask collisionMask;
    public Transform barrelOutPos;

    [HideInInspector]
    public BaseChar owner;

    protected bool shoot;
    protected Transform objDirection;
    protected bool oneShot;
    public float minAccuracy;

    public float minDelay = 0.14f;
    public float defDelay = 1.50f;
    public float maxSpeed = 14;
    public float defSpeed = 4;
    public float defAccuracy = 1;    

    /// <summary>
    /// These starting values hold until reset copies in the def values.
    /// </summary>
    protected float delay = 0.1f;
    private float speed = 4;
    private float accuracy = 1;

    protected float timeUntilShot;

    [HideInInspector]
    public LayerMask enemyLayer;

    public Vector3 shootDir;

    public event Action madeShotEvent;

    protected virtual void Awake() {

    }

    protected virtual void Start() {
        
    }

    protected virtual IEnumerator shooting() {
        while (owner.alive) {
            // Fires away from the side of the origin the weapon is on: at positive x it fires
            // along -objDirection.right.
            shootDir = objDirection.right * -Mathf.Sign(transform.position.x);
            if (shoot) {
                onShotMade();
                int seq = 0;
                // Each sequence fires one projectile per direction from bulletInst, waiting
                // sequenceDelay between sequences when there are several.
                while (seq < bulletInst.sequences) {
                    Vector3[] allDirs = bulletInst.getDirections(shootDir);
                    Vector3[] allPos = bulletInst.getPositions(barrelOutPos.position, shootDir);

                    for (int i = 0; i < allDirs.Length; i++) {
                        Projectile bullet = getUnusedBullet();
                        Vector3 mainDir = allDirs[i];
                        bullet.Init(allPos[i], mainDir, myself);
                    }
                    if (bulletInst.sound != null) {
                        SoundManager.inst.PlayClip(bulletInst.sound, true);
                    }

                    if (bulletInst.sequences > 1) {
                        yield return new WaitForSeconds(bulletInst.sequenceDelay);
                    }
                    seq++;
                }
                // The countdown runs inside the shot branch, so canShoot stays false for delay
                // seconds after each volley.
                timeUntilShot = delay;
                while (timeUntilShot > 0) {
                    timeUntilShot -= Time.deltaTime;
                    yield return null;
                }
                canShootAnim.Play("play");
                timeUntilShot = 0;

                if (oneShot) {
                    stopShooting();
                }
            }
            yield return null;
        }
    }

    public void upgradeReloadingTime() {
        float dif = delay - minDelay;
        // Moves delay 10% of the way to minDelay: 1.5 with a minDelay of 0.14 becomes 1.364.
        delay -= dif * 0.1f;
        if (delay < minDelay) {
            delay = minDelay;
        }
    }

    protected Projectile getUnusedBullet() {
        return Instantiate(bulletInst, Vector3.zero, Quaternion.identity);
    }

    protected virtual void Update() {

    }

    public bool canShoot {
        get {
            return timeUntilShot <= 0;
        }
    }

    public virtual bool startShooting(bool _oneShot = false) {
        shoot = true;
        oneShot = _oneShot;
        return canShoot;
    }

    public virtual void stopShooting() {
        shoot = false;
    }

    public virtual void init(BaseChar owner, Transform objDirection) {
        this.owner = owner;
        this.objDirection = objDirection;

        enemyLayer = owner.prefix == "01" ? 11 : 9;
        collisionMask = (1 << enemyLayer | 1 << 12 | 1 << 14 | 1 << 19);
        
        // The coroutine runs to its first yield inside StartCoroutine. stopShooting then leaves it
        // idle until startShooting is called.
        StartCoroutine(shooting());
        stopShooting();

        owner.myDamage.destroyedEvent += onOwnerDestoyed;
    }

    private void onOwnerDestoyed() {
        owner.myDamage.destroyedEvent -= onOwnerDestoyed;
        // Drops every madeShotEvent subscriber once the owner is destroyed.
        madeShotEvent = null;
    }

    public float getTimeUntilNextShot() {
        // A negative remaining time gives 0, and other values are returned unchanged.
        return Mathf.Clamp(timeUntilShot, 0, timeUntilShot);
    }

    public float getTimeReloadPercentage() {
        return Mathf.Clamp01(timeUntilShot / delay);
    }

    public void upgradeSpeed() {
        float dif = maxSpeed - speed;
        // Example: speed 4 with maxSpeed 14 becomes 5. upgradeAccuracy likewise moves accuracy 10%
        // toward minAccuracy, so 1 becomes 0.9 with a minimum of 0.
        speed += dif * 0.1f;
        if (speed > maxSpeed) {
            speed = maxSpeed;
        }
    }

    public void upgradeAccuracy() {
        float dif = accuracy - minAccuracy;

        accuracy -= dif * 0.1f;
        if (accuracy < minAccuracy) {
            accuracy = minAccuracy;
        }
    }

    public float getSpeed() {
        return speed;
    }

    public float getDelay() {
        return delay;
    }

    public float getAccuracy() {
        return accuracy;
    }

    public void reset() {
        speed = defSpeed;
        delay = defDelay;
        accuracy = defAccuracy;
    }

    protected void onShotMade() {
        if (madeShotEvent != null) {
            madeShotEvent();
        }
    }

    public Vector3 getSize() {
        return owner.getSize();
    }
}
