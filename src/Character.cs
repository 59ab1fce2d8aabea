/*
 * Runs a platformer fighter through Update each frame. Update kills it if it drops below the
 * camera and lets it fall freely once the match is over. It then skips input while paused or until
 * the create animation finishes, and otherwise handles buffered jumps, multi-jumps, short hops,
 * gravity and landing effects. Init sets the side-specific layer, facing, tag and input prefix and
 * starts the create animation, whose finish sets the created flag. calcJumpSpecs turns jump height
 * and apex time into gravity and jump speeds and must rerun whenever those values change. Outside
 * calls for rounds, match end, death and crate shooting update the gun, motion and special events,
 * and unlocked reads purchase state from PlayerPrefs.
 */
using System;
using UnityEngine;

public class Character : BaseChar
{
    #region INSPECTOR STUFF

    [Header("SET UP MANUALLY")]
    public MoveController moveCtrl;
    public Shoot myGun;
    public PlayerInput myInput;
    #endregion

    // jump stuff
    protected Vector3 velocity;
    protected bool grounded;
    /// <summary>
    /// Seconds left during which a jump press is still honoured, so a press made just before
    /// landing still jumps when ground is reached.
    /// </summary>
    protected float jumpInputBuffer;
    public bool canJump
    {
        get { return currJumpCount < amountOfJumps; }
    }
    public UnityEngine.UI.Text jumpAmountText;
    /// <summary>
    /// Jumps used since last touching ground. It is reset on landing and compared with
    /// amountOfJumps by canJump.
    /// </summary>
    private int currJumpCount;
    

    protected float gravity;
    //local modifiable props
    public string charName = "NAME";
    public string charDescr = "DESCRIPTION";

    private float inputBufferTime = 0.05f;
    
    
    /// <summary>
    /// Working jump height, reset from defMaxJumpHeight by resetCharVals. Gravity derives from it,
    /// so calcJumpSpecs must run after it changes.
    /// </summary>
    protected float maxJumpHeight = 1.5f;
    public float defMaxJumpHeight = 1.5f;
    public float minJumpHeight = 1f;
    public float timeToJumpApex = 0.4f;
    public float defTimeToJumpApex = 0.4f;
    private float maxJumpVelocity;
    private float minJumpVelocity;

    public int defAmountOfJumps = 1;
    private int amountOfJumps = 1;

    // death
    private Vector3 deadKickForce = new Vector3(3.5f, 5.5f);

    #region dust anim
    [Space(20)]
    public DustAnimation dustAnimInst;
    DustAnimation dustAnim;
    #endregion

    #region anim stuff
    public SimpleAnimator anim;
    #endregion
    
    // create stuff
    bool created;

    #region sounds stuff
    [Space(20)]
    public AudioClip landSound;
    public AudioClip hitSound;
    #endregion

    [Space(20)]
    public Sprite portrait;

    #region stuff
    bool matchEnded;
    [Space(20)]
    public AudioClip jumpSound;
    public AudioClip wonSound;
    #endregion

    #region character store shit
    [Space(20)]
    public bool defUnlock;
    public int price = 100;
    #endregion
    /// <summary>
    /// Crates shot since the last ultra event. shotCrate resets it after it reaches 4.
    /// </summary>
    int shotCratesAmount;
    #region public events
    public event Action disabledSelf;
    public event Action<int> shotCrateEvent;
    public event Action chDeadEvent;
    #endregion
    #region overrides
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        // A character that starts right of the origin gets its jump counter text set to a negative
        // x scale, whatever sign that scale had before.
        if (Mathf.Sign(transform.position.x) > 0)
        {
            Vector3 s = jumpAmountText.transform.localScale;
            jumpAmountText.transform.localScale = new Vector3(-1 * Mathf.Abs(s.x), s.y, s.z);
        }
        jumpAmountText.text = string.Empty;
        calcJumpSpecs();

        // Each character owns one dust effect instance, created here and destroyed together with
        // the character in disable.
        dustAnim = Instantiate<DustAnimation>(dustAnimInst, transform.position, Quaternion.identity);
        dustAnim.stop();

        matchEnded = false;
    }

    public void finishCreating()
    {
        created = true;
    }

    /// <summary>
    /// Jump kinematics: g = -2h/t² and v = |g|·t reach height h at time t, and sqrt(2|g|·minH)
    /// reaches minH. With h 1.5, t 0.4 and minH 1, this gives g = -18.75, a max speed of 7.5 and a
    /// min speed of about 6.12.
    /// </summary>
    protected void calcJumpSpecs()
    {
        gravity = (-2 * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(gravity) * minJumpHeight);
    }

    protected override void Update()
    {
        base.Update();

        // A dead character is removed only once its bounds leave the camera view, so the death
        // kick stays visible.
        if (!alive && !inOfCam)
        {
            disable();
        }

        if (alive)
        {
            // Dropping a full body height below the camera's lower edge deals 999 damage, credited
            // to the spawner's enemy.
            if (transform.position.y + size.y < Cam.inst.tr.position.y - Cam.inst.height)
            {
                myDamage.Damage(999, myself.mySpawner.getEnemy());
            }
        }

        // After the match ends, a dead character only flies along its velocity under gravity,
        // ignoring pause and input.
        if (!alive && matchEnded )
        {
            moveCtrl.moveDeltaPosition(velocity * Time.deltaTime);
            velocity.y += gravity * Time.deltaTime;
            
            return;
        }

        if (Pause.inst.IsPaused)
        {
            return;
        }

        // Input and physics wait until the create animation has finished.
        if (!created)
        {
            return;
        }

        if (jumpInputBuffer > 0)
        {
            jumpInputBuffer -= Time.deltaTime;
        }
        else
        {
            jumpInputBuffer = 0;
        }

        // inAir means only that nothing is below, so the reset inside runs on ground contact, and
        // a ceiling hit alone skips it.
        if (moveCtrl.collisions.below || moveCtrl.collisions.above)
        {
            if (!inAir)
            {
                velocity.y = 0f;
                // stick to platforms
                Platform pl = moveCtrl.collisions.hitInfo.collider.GetComponent<Platform>();
                // Parenting to a platform makes the character ride it; makeJump detaches it again.
                if (pl != null)
                {
                    transform.SetParent(moveCtrl.collisions.hitInfo.collider.transform);
                }
                currJumpCount = 0;
                jumpAmountText.text = string.Empty;

                grounded = true;
            }

            // Landing feedback plays once, because the idle animation is current afterwards.
            if (!anim.IsCurrentAnim("idle") && myDamage.alive && grounded)// just landed
            {
                SoundManager.inst.PlayClip(landSound);

                anim.Play("idle");
                
                Vector3 pos = new Vector3(transform.position.x, moveCtrl.collisions.hitInfo.point.y);
                dustAnim.init(DustAnimation.AnimType.land, pos);
            }
        }

        if (myInput.jumpBtnDown && myDamage.alive)
        {
            jumpInputBuffer = inputBufferTime;
        }
        // Ground contact allows a jump even with no jumps left; otherwise jumps are counted. With
        // amountOfJumps 2, the ground jump shows 1 and the air jump shows 0, after which canJump
        // is false.
        if (jumpInputBuffer > 0)
        {
            if (moveCtrl.collisions.below || canJump)
            {
                currJumpCount++;
                jumpAmountText.text = (amountOfJumps - currJumpCount).ToString("0");

                makeJump();

                if (moveCtrl.collisions.below)//jump started from ground
                {
                    Vector3 pos = new Vector3(transform.position.x, moveCtrl.collisions.hitInfo.point.y);

                    dustAnim.init(DustAnimation.AnimType.jump, pos);
                }
            }
        }
        else if (myInput.jumpBtnUp)
        {
            // Releasing early caps upward speed at minJumpVelocity, giving a short hop of about
            // minJumpHeight. A release after the rise has slowed below that speed changes nothing.
            if (velocity.y > minJumpVelocity)
            {
                velocity.y = minJumpVelocity;
            }
            jumpInputBuffer = 0;
        }
        else if(!canJump)
        {
            jumpAmountText.text = string.Empty;
        }

        moveCtrl.moveDeltaPosition(velocity * Time.deltaTime);

        // Gravity builds only while nothing is below, so velocity stays zero while resting.
        if (!moveCtrl.collisions.below)
        {
            velocity.y += gravity * Time.deltaTime;
        }


        // check falling anim here cos I have no other choise
        if (velocity.y < 0 && !moveCtrl.collisions.below && !grounded)
        {
            if (!anim.IsCurrentAnim("fall") && myDamage.alive)
            {
                anim.Play("fall");
            }
        }
    }
    #endregion

    
    /// <summary>
    /// Overridable jump start: launches at maxJumpVelocity, leaves any platform parent, and clears
    /// the buffer so one press gives one jump.
    /// </summary>
    protected virtual void makeJump()
    {
        velocity.y = maxJumpVelocity;
        grounded = false;
        transform.SetParent(null);

        anim.Play("jump");

        jumpInputBuffer = 0;
        SoundManager.inst.PlayClip(jumpSound);
    }

    
    public override void Init(Vector3 pos, string _prefix, Spawner _mySpawner)
    {
        base.Init(pos, _prefix, _mySpawner);

        // Prefix "01" picks layer 9 and normal facing; any other prefix picks layer 11 and a
        // mirrored x scale.
        gameObject.layer = _prefix == "01" ? 9 : 11;
        transform.localScale = new Vector3(_prefix == "01" ? 1 : -1, 1, 1);
        
        myGun.init(myself, transform);

        tag = "PL" + _prefix;
        myInput.init(_prefix);

        anim.Play("create");
        // The created flag is set from the animator's finished callback, which lets Update start
        // handling input.
        anim.finishedAnim += onFinishedCreatingAnim;

        resetCharVals();
    }

    /// <summary>
    /// Restores the default gun, jump count, height and apex time, then recomputes gravity and jump
    /// speeds from them.
    /// </summary>
    private void resetCharVals()
    {
        myGun.reset();
        amountOfJumps = defAmountOfJumps;
        maxJumpHeight = defMaxJumpHeight;
        timeToJumpApex = defTimeToJumpApex;

        calcJumpSpecs();
    }

    void onFinishedCreatingAnim()
    {
        finishCreating();
    }

    /// <summary>
    /// Listeners hear of the death before base handling runs. Once the match has ended, only the
    /// event and base handling run.
    /// </summary>
    public override void onDestroyed()
    {
        
        if (chDeadEvent != null)
        {
            chDeadEvent();
        }

        base.onDestroyed();
        if (matchEnded)
        {
            return;
        }
        // Kicked away from its facing by 3.5 horizontally and 5.5 upward, so with x scale 1 the
        // velocity is (-3.5, 5.5).
        velocity = Vector3.right * deadKickForce.x * -Mathf.Sign(transform.localScale.x) + Vector3.up * deadKickForce.y;
        anim.Play("die");

        SoundManager.inst.PlayClip(hitSound);
        Cam.inst.Shake(0.1f, 0.15f, Vector3.zero);
    }

    /// <summary>
    /// Notifies listeners, then destroys the dust effect and the character object.
    /// </summary>
    public override void disable()
    {
        if (disabledSelf != null)
        {
            disabledSelf();
        }
        Destroy(dustAnim.gameObject);
        Destroy(gameObject);
    }

    /// <summary>
    /// Marking the winner not alive with matchEnded set routes Update into the free-fall branch and
    /// stops input handling.
    /// </summary>
    public void youWon()
    {
        alive = false;
        matchEnded = true;

        anim.Play("win");

        Crown.inst.init((Character)myself);
        SoundManager.inst.PlayClip(wonSound);
    }

    public void youLost()
    {
        alive = false;
        matchEnded = true;
        velocity = Vector3.right * deadKickForce.x * -Mathf.Sign(transform.localScale.x) + Vector3.up * deadKickForce.y;
        anim.Play("die");
    }

    #region props
    /// <summary>
    /// Sign of the x position: 1 on the right half (Mathf.Sign gives 1 for 0) and -1 on the left.
    /// The bot checks negate it to look toward the centre.
    /// </summary>
    public float side{
        get
        {
            return Mathf.Sign(transform.position.x);
        }
    }

    public float healthPerc
    {
        get
        {
            return Mathf.Clamp01(myDamage.health / myDamage.maxHealth);
        }
    }

    public bool inAir
    {
        get
        {
            return !moveCtrl.collisions.below;
        }
    }

    /// <summary>
    /// True while the character's box, using size as half-extents, overlaps the camera rectangle of
    /// half-width width and half-height height.
    /// </summary>
    bool inOfCam
    {
        get
        {
            return transform.position.x + size.x >= Cam.inst.tr.position.x - Cam.inst.width
                    && transform.position.x - size.x <= Cam.inst.tr.position.x + Cam.inst.width
                    && transform.position.y + size.y >= Cam.inst.tr.position.y - Cam.inst.height
                    && transform.position.y - size.y <= Cam.inst.tr.position.y + Cam.inst.height;
        }
    }
    #endregion

    #region enemy provocation

    public void shotCrate()
    {
        shotCratesAmount++;

        if (shotCrateEvent != null)
        {
            shotCrateEvent(shotCratesAmount);
        }

        

        // Every fourth crate spawns an ultra event of a uniformly random UltraType for this
        // character's spawner, then the count restarts at 0.
        if(shotCratesAmount >= 4)
        {
            Array values = Enum.GetValues(typeof(UltraType));
            UltraType random = (UltraType)values.GetValue(UnityEngine.Random.Range(0, values.Length));
            UltraEventCreator.inst.createUltraEvent(mySpawner, random, true);

            shotCratesAmount = 0;
        }
    }

    public void pushMe(Vector3 pushForce)
    {
        // Scaled by frame time, so pushForce acts as an acceleration per second when called every
        // frame.
        velocity += pushForce*Time.deltaTime;
    }
    #endregion

    #region round events
    /// <summary>
    /// myGun must be a PlayerShoot here, or the cast throws InvalidCastException; roundOver has the
    /// same requirement.
    /// </summary>
    public void roundStarted()
    {
        ((PlayerShoot)myGun).start();
    }

    public void roundOver()
    {
        resetCharVals();
        ((PlayerShoot)myGun).stop();
    }
    #endregion

    #region industry
    public bool unlocked
    {
        get
        {
            // Buying everything unlocks every character.
            if (IAPShit.inst.boughtall)
            {
                return true;
            }

            // The first query stores the default unlock state under storeKey.
            if (!PlayerPrefs.HasKey(storeKey))
            {
                PlayerPrefs.SetInt(storeKey, defUnlock ? 1 : 0);
            }

            if (defUnlock)
            {
                return true;
            }

            return PlayerPrefs.GetInt(storeKey) == 1;
        }
    }

    /// <summary>
    /// The key depends only on charName, so characters sharing a name share one unlock flag.
    /// </summary>
    public string storeKey
    {
        get
        {
            return "unlocked" + charName;
        }
    }
    #endregion
}
