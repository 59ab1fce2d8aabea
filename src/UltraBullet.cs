/*
 * A projectile spawned by ultra events. Init places it, gives it a velocity along dir with a
 * random sideways spread, and copies the firing gun's bullet animations into its own animator
 * before playing init. Each collision check tests a box around it against collisionMask, which
 * setEnemyByOwner builds from the owner's prefix. A hit damages any Damagable, stops the bullet
 * and plays destroy.
 */
using UnityEngine;

public class UltraBullet : Projectile
{
    #region variables
    public LayerMask collisionMask;
    public float moveSpeed = 5f;
    public float accuracy = .1f;

    BaseChar charOwner;

    #endregion

    public override void Init(Vector3 pos, Vector3 dir, Shoot owner)
    {
        alive = true;
        this.owner = owner;
        transform.position = pos;

        SoundManager.inst.PlayClip(sound);

        Vector3 _normalizedNormal = new Vector3(dir.y, -dir.x);
        _normalizedNormal.Normalize();

        // The normal is perpendicular to dir, and the sideways offset is at most accuracy/2, which
        // is 0.05 by default. If the sum ends up slower than moveSpeed, it is rescaled to exactly
        // moveSpeed.
        velocity = dir * moveSpeed + _normalizedNormal * Random.Range(-accuracy, accuracy) / 2f;
        if (velocity.magnitude < moveSpeed)
        {
            velocity = velocity.normalized * moveSpeed;
        }
        passCamComp.passedEvent += OnCamPassed;

        // Each animation is rebuilt with its own frames array, so later changes to this bullet's
        // list leave the gun's template untouched.
        SimpleAnimator bulletAnim = owner.bulletInst.view;
        view.animations.Clear();
        foreach (SimpleAnimator.Anim anim in bulletAnim.animations)
        {
            SimpleAnimator.Anim addAnim = new SimpleAnimator.Anim();
            addAnim.name = anim.name;
            addAnim.framesPerSec = anim.framesPerSec;
            addAnim.loop = anim.loop;
            addAnim.frames = new Sprite[anim.frames.Length];
            for(int i = 0; i < anim.frames.Length; i++)
            {
                addAnim.frames[i] = anim.frames[i];
            }
            view.animations.Add(addAnim);
        }
        view.init();
        view.Play("init");
        view.finishedAnim += onFinishedInit;
        collided = false;
    }

    protected override void CheckCollision()
    {
        Collider2D _theOneWeHit = Physics2D.OverlapArea(transform.position - size, transform.position + size, collisionMask);
        if (_theOneWeHit != null)
        {
            OnCollision(_theOneWeHit);
            alive = false;
            view.Play("destroy");
            collided = true;
            view.finishedAnim += onFinishedAnimation;
            velocity = Vector3.zero;

            SoundManager.inst.PlayClip(hitSound);
        }
    }

    public void setEnemyByOwner(BaseChar _charOwner)
    {
        charOwner = _charOwner;

        // Prefix "01" targets layer 11 and any other prefix targets layer 9, with layers 12 and 14
        // always added. For example, 1<<11 | 1<<12 | 1<<14 = 2048 + 4096 + 16384 = 22528.
        int _charLM = charOwner.prefix == "01" ? 11 : 9;

        collisionMask = (1 << _charLM | 1 << 12 | 1 << 14);
    }

    protected override void OnCollision(Collider2D otherCol)
    {
        // Rotates the sprite to point along -velocity, back toward where it came from.
        float a = Mathf.Atan2(-velocity.y, -velocity.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, a);

        Damagable otherDamagable = otherCol.transform.GetComponent<Damagable>();

        if (otherDamagable != null)
        {
            // Coins drop only when Damage reports a death.
            bool _charDied = otherDamagable.Damage(damageVal, (Character)charOwner);
            if (_charDied)
                CoinDropper.inst.dropCoins(5);
        }
    }
}
