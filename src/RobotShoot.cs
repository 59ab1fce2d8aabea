/*
 * Player weapon that aims at a separate marker instead of a fixed direction. Start detaches the
 * marker from its parent, and moveMarker slides it up or down at markerMoveSpeed, bouncing between
 * the camera's y plus and minus height. The shooting override first places the marker one unit
 * above the spawner's enemy, then fires each volley toward the marker. Each shot sets freeze,
 * which pauses the marker for half a second. When the owner disables itself, the marker object is
 * destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RobotShoot : PlayerShoot {
    public Transform targetPosObj;
    public float markerMoveSpeed = 4;

    private Vector3 markerVel;
    private bool markerInitialized;
    private bool freeze;

    private float markerMinYPos {
        get {
            return Cam.inst.tr.position.y - Cam.inst.height;
        }
    }

    private float markerMaxYPos {
        get {
            return Cam.inst.tr.position.y + Cam.inst.height;
        }
    }

    protected override void Start() {
        base.Start();
        targetPosObj.SetParent(null);

        // Random starting direction: up or down at markerMoveSpeed.
        markerVel = Vector3.up * Mathf.Sign(UnityEngine.Random.value - 0.5f) * markerMoveSpeed;
        ((Character)owner).disabledSelf += onOwnerDisabled;

        StartCoroutine(moveMarker());
    }

    private void onOwnerDisabled() {
        Destroy(targetPosObj.gameObject);
    }

    private IEnumerator moveMarker() {
        while (owner.alive) {
            // The marker holds still until shooting has placed it, and whenever the game is
            // paused.
            while (!markerInitialized || Pause.inst.IsPaused) {
                yield return null;
            }

            if (targetPosObj.position.y > markerMaxYPos) {
                // Example: with camera y 0 and height 5, a marker at 5.2 is set to 4.9 and its
                // velocity reversed. This moves it 0.1 inside the range.
                targetPosObj.position = new Vector3(targetPosObj.position.x, markerMaxYPos - 0.1f);
                markerVel.y = -markerVel.y;
            }

            if (targetPosObj.position.y < markerMinYPos) {
                targetPosObj.position = new Vector3(targetPosObj.position.x, markerMinYPos + 0.1f);
                markerVel.y = -markerVel.y;
            }

            if (freeze) {
                yield return new WaitForSeconds(0.5f);
                freeze = false;
            }

            targetPosObj.position += markerVel * Time.deltaTime;
            yield return null;
        }
    }

    protected override IEnumerator shooting() {
        while (owner.alive) {
            if (!markerInitialized && owner.mySpawner.getEnemy() != null) {
                targetPosObj.position = owner.mySpawner.getEnemy().transform.position + Vector3.up;
                markerInitialized = true;
            }

            if (!markerInitialized) {
                yield return null;
            } else {
                // Aim is recomputed every frame, so it follows the moving marker.
                shootDir = (targetPosObj.position - transform.position).normalized;

                if (shoot) {
                    onShotMade();
                    freeze = true;
                    int seq = 0;
                    // Unlike the base loop, each sequence fires a single projectile along shootDir
                    // from the barrel and does not use getDirections or getPositions.
                    while (seq < bulletInst.sequences) {
                        Projectile bullet = getUnusedBullet();
                        Vector3 mainDir = shootDir;
                        bullet.Init(barrelOutPos.position, mainDir, myself);
                        if (bulletInst.sound != null) {
                            SoundManager.inst.PlayClip(bulletInst.sound, true);
                        }

                        if (bulletInst.sequences > 1) {
                            yield return new WaitForSeconds(bulletInst.sequenceDelay);
                        }
                        seq++;
                    }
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
    }
}
