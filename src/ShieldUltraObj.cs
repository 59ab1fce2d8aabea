/*
 * Temporary shield that takes its owner's layer and breaks on the first damage it gets. It plays
 * the break sound and particles, hides its collider and sprite, and clears alive once the
 * particles stop. ShieldUltra waits for that before destroying it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShieldUltraObj : MonoBehaviour {
    public Damagable myDamage;
    public ParticleSystem damageParticles;
    public Collider2D myCol;
    public SpriteRenderer myRend;
    public AudioClip breakSound;
    private Character owner;

    [HideInInspector]
    public bool alive = true;

    public void init(Character _owner) {
        owner = _owner;
        alive = true;
        gameObject.layer = owner.gameObject.layer;

        myDamage.damagedEvent += onDamaged;
    }

    private void onDamaged() {
        // Unsubscribing here makes the break happen only once.
        myDamage.damagedEvent -= onDamaged;
        SoundManager.inst.PlayClip(breakSound, true);
        damageParticles.Play();
        myCol.enabled = false;
        myRend.enabled = false;
        StartCoroutine(waitAndQuit());
    }

    private IEnumerator waitAndQuit() {
        while (damageParticles.isPlaying) {
            yield return null;
        }
        alive = false;
    }
}
