/*
 * Projectile spawned by Shoot. Init sets its position and a velocity from the owner's speed and
 * accuracy. Update moves it and faces it along its velocity, and FixedUpdate tests a box around it
 * against the owner's collisionMask. A hit damages and pushes the target, stops the projectile and
 * destroys it when the destroy animation ends. Leaving the camera view destroys it at once, while
 * round end, match end or all-ready events play a disappear animation first. Subclasses change the
 * flight through calcVelocity.
 */
using UnityEngine;
using System;

public class Projectile : MonoBehaviour {
    [Header("SET UP MANUALLY")]
    public Collider2D col;
    public DisableOnPassCamera passCamComp;

    [Space(20)]
    public SimpleAnimator view;

    [Header("camera")]
    public bool camShake;

    [Header("sounds")]
    public AudioClip sound;
    public AudioClip hitSound;

    [Header("properties")]
    public float damageVal = 1;
    public float defDelay = 0.25f;
    public float travelDist = 1;
    public int sequences = 1;
    public float sequenceDelay = 0.05f;
    public float camShakeForce = 0.1f;
    public float camShakeDuration = 0.1f;

    [HideInInspector]
    public Shoot owner;

    [HideInInspector]
    public Vector3 velocity;
    protected Vector3 size;
    protected bool alive = true;
    protected bool collided;

    protected virtual void Awake() {
        // Half-extents of the collider. CheckCollision tests the box from position minus these to
        // position plus these.
        size = col.bounds.extents;
    }

    protected virtual void Start() {
        // These are removed in OnDestroy, so a destroyed projectile is not called back.
        Match.inst.finishedMatchEvent += onFinishedMatch;
        GameRound.inst.allReadyEvent += onPlayersReady;
        GameRound.inst.roundOverEvent += onFinishedRound;
    }

    protected virtual void OnDestroy() {
        Match.inst.finishedMatchEvent -= onFinishedMatch;
        GameRound.inst.allReadyEvent -= onPlayersReady;
        GameRound.inst.roundOverEvent -= onFinishedRound;
    }

    private void onFinishedRound() {
        makeDisapear();
    }

    private void onFinishedMatch() {
        makeDisapear();
    }

    private void onPlayersReady() {
        makeDisapear();
    }

    protected virtual void Update() {
        // After a hit the projectile stays where it is while its destroy animation plays.
        if (Pause.inst.IsPaused || collided) {
            return;
        }

        calcVelocity();
        move();
        rotate();
    }

    protected virtual void calcVelocity() {

    }

    protected virtual void move() {
        transform.position += velocity * Time.deltaTime;
    }

    protected virtual void rotate() {
        float ang = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, ang);
    }

    protected virtual void FixedUpdate() {
        if (Pause.inst.IsPaused || !alive) {
            return;
        }

        if (collided) {
            return;
        }

        CheckCollision();
    }

    protected virtual void CheckCollision() {
        Collider2D otherCol = Physics2D.OverlapArea(transform.position - size, transform.position + size, owner.collisionMask);

        if (otherCol != null) {
            // OnCollision runs before velocity is zeroed, because it uses velocity for the hit
            // rotation and for the push.
            OnCollision(otherCol);
            alive = false;
            view.Play("destroy");
            collided = true;
            view.finishedAnim += onFinishedAnimation;

            velocity = Vector2.zero;
        }
    }

    protected void onFinishedAnimation() {
        view.finishedAnim -= onFinishedAnimation;
        destroy();
    }

    public virtual void Init(Vector3 pos, Vector3 dir, Shoot owner) {
        alive = true;
        this.owner = owner;
        transform.position = pos;

        // Perpendicular to dir (dir turned a quarter turn clockwise), used to scatter shots
        // sideways.
        Vector3 scatterDir = new Vector3(dir.y, -dir.x);
        scatterDir.Normalize();

        // Example: dir (1,0), speed 4, accuracy 1 and a random draw of 0.6 give a sideways offset
        // of 0.3, so velocity is (4,-0.3). The check below raises only slower results, such as
        // those from a short dir, to full speed.
        velocity = dir * owner.getSpeed() + scatterDir * UnityEngine.Random.Range(-owner.getAccuracy(), owner.getAccuracy()) / 2;
        if (velocity.magnitude < owner.getSpeed()) {
            velocity = velocity.normalized * owner.getSpeed();
        }

        passCamComp.passedEvent += OnCamPassed;

        view.init();
        view.Play("init");
        view.finishedAnim += onFinishedInit;

        collided = false;
    }

    protected void onFinishedInit() {
        view.finishedAnim -= onFinishedInit;
        view.Play("shoot");
    }

    public virtual void destroy() {
        Destroy(gameObject);
    }

    private void makeDisapear() {
        alive = false;
        view.Play("disapear");
        view.finishedAnim += onFinishedDisapearAnim;
    }

    private void onFinishedDisapearAnim() {
        view.finishedAnim -= onFinishedDisapearAnim;
        destroy();
    }

    protected virtual void OnCamPassed() {
        passCamComp.passedEvent -= OnCamPassed;
        destroy();
    }

    protected virtual void OnCollision(Collider2D otherCol) {
        // Faces the projectile back along its travel, opposite the angle rotate used.
        float ang = Mathf.Atan2(-velocity.y, -velocity.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, ang);

        Damagable myDam = otherCol.transform.GetComponent<Damagable>();
        if (myDam != null) {
            myDam.Damage(damageVal, (Character)owner.owner);
            SoundManager.inst.PlayClip(hitSound, true);
        } else {
            SoundManager.inst.PlayClip(hitSound, true);
        }

        Pushable p = otherCol.transform.GetComponent<Pushable>();
        if (p != null) {
            // The impulse is a quarter of velocity, split across the volley's sequences: velocity
            // (4,0) with 2 sequences pushes by (0.5,0).
            p.push(velocity * 0.25f / sequences, otherCol.transform.position, ForceMode2D.Impulse);
        }
    }

    /// <summary>
    /// Shoot.shooting pairs each direction with the position at the same index, so overrides must
    /// return at least as many positions as directions.
    /// </summary>
    public virtual Vector3[] getDirections(Vector3 mainDir) {
        return new Vector3[] { mainDir };
    }

    public virtual Vector3[] getPositions(Vector3 mainPos, Vector3 mainDir) {
        return new Vector3[] { mainPos };
    }

    protected virtual void OnDrawGizmos() {

    }
}
