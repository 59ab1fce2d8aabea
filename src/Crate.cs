/*
 * Drifts a crate in a straight line across the screen and breaks it when its Damagable is
 * destroyed, or when a touch begins over it while touching is allowed. CrateManager pools these
 * objects, so init must run on every reuse to reset damage, hook events and set the heading.
 * Breaking it spawns pooled debris, effects and maybe a coin; the object deactivates when the
 * destroy animation ends or when it passes the camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class Crate : MonoBehaviour
{
    public float defMoveSpeed = 1;
    public Debri debriInst;
    public Sprite[] debriSprites;
    public Renderer myRend;
    public Damagable myDamage;
    List<Debri> debris = new List<Debri>();
    Vector3 velocity;

    public SimpleAnimator anim;
    public Collider2D col;

    public bool increasesUltraCrates = true;

    public DisableOnPassCamera camPassComp;

    public AudioClip destroySound;

    [Space(10), Header("on destroy stuff")]
    public CrateCoin crateCoinInst;

    bool canTouch;
    Vector3 size;
    private void Start()
    {
        // Half-size of the collider bounds, read once and used as the touch rectangle around the
        // crate's centre.
        size = GetComponent<Collider2D>().bounds.extents;
    }
    void Update()
    {
        if (Pause.inst.IsPaused) { return; }

        if (canTouch)
        {
            if (PlayerTouch.inst.hasTouchInRectangle(transform.position, size, TouchPhase.Began))
            {
                onDestroyed();
            }
        }

        transform.position += velocity * Time.deltaTime;
    }
    public void init(Vector3 _pos, Vector3 _dir)
    {
        canTouch = false;
        transform.position = _pos;

        // Speed is defMoveSpeed times a random 0.5 to 1.5, then times 0.3; with the default of 1
        // that gives 0.15 to 0.45 units per second.
        velocity = _dir.normalized * defMoveSpeed * (Random.value + 0.5f) * 0.3f;


        myDamage.Reset();
        myDamage.damagedEvent += onDamaged;
        myDamage.destroyedEvent += onDestroyed;

        camPassComp.passedEvent += OnCamPassed;

        // Turns the crate to face the way it travels.
        float rot_z = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0f, 0f, rot_z);

        anim.Play("stable");
        col.enabled = true;
    }
    public void onDamaged()
    {
    }
    public void onDestroyed()
    {
        // A crate broken off screen is only put away, with no debris, effects or coin.
        if (!myRend.isVisible) { disable(); return; }
        
        foreach (Sprite spr in debriSprites)
        {
            Debri deb = getDebri();
            // Each piece starts one unit further along z and takes the crate's velocity plus a
            // random offset of up to one unit.
            deb.init(spr, transform.position + Vector3.forward, velocity + (Vector3)Random.insideUnitCircle);
        }

        SoundManager.inst.PlayClip(destroySound, true);
        // Turning the collider off stops more hits while the destroy animation plays; init turns
        // it back on.
        col.enabled = false;
        anim.Play("destroy");

        Cam.inst.Shake(0.2f, 0.1f, Vector3.zero);
        ColorScreen.inst.MakeColor(new Color(1, 1, 1, 0.05f), 0.15f, true);

        anim.finishedAnim += onFinishedAnim;

        if (increasesUltraCrates)
        {
            Character lastDamager = myDamage.lastDamager;

            if (lastDamager != null)
            {
                lastDamager.shotCrate();
                CrateCoin cc = Instantiate(crateCoinInst, transform.position, Quaternion.identity);
                cc.init(true, 4);
            }
        }
    }
    void onFinishedAnim()
    {
        anim.finishedAnim -= onFinishedAnim;

        disable();
    }
    private void OnCamPassed()
    {
        camPassComp.passedEvent -= OnCamPassed;

        disable();
    }
    Debri getDebri()
    {
        foreach (var item in debris)
        {
            if (!item.gameObject.activeInHierarchy)
            {
                item.gameObject.SetActive(true);
                return item;
            }
        }

        Debri d = Instantiate(debriInst, Vector3.zero, Quaternion.identity);
        debris.Add(d);
        return d;
    }
    void disable()
    {
        myDamage.destroyedEvent -= onDestroyed;
        myDamage.damagedEvent -= onDamaged;
        camPassComp.passedEvent -= OnCamPassed;
        gameObject.SetActive(false);
    }
}
