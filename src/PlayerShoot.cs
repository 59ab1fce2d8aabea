/*
 * Shoot driven by player input. Once start has been called, and while the owner lives and the game
 * is not paused, each shoot press requests a single volley.
 */
using UnityEngine;

public class PlayerShoot : Shoot {
    [Header("SET UP MANUALLY")]
    public Damagable myDamage;
    public PlayerInput myInput;
    
    [Space(20)]
    public AudioClip shootSound;
    public AudioClip noBulletSound;

    private bool roundStarted;

    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {
        base.Start();
    }

    protected override void Update() {
        base.Update();

        if (!roundStarted || !myDamage.alive || Pause.inst.IsPaused) {
            return;
        }

        if (myInput.shootBtnDown) {
            bool canShoot = startShooting(true);
            // The sound shows whether the reload had finished. A press during reload does not fire
            // later, because the reload ends with stopShooting in one-shot mode.
            SoundManager.inst.PlayClip(canShoot ? shootSound : noBulletSound, true);
        }
    }

    public void start() {
        roundStarted = true;
    }

    public void stop() {
        roundStarted = false;
    }
}
