/*
 * Controls a rope-hanging enemy. init lowers it from startPos to targPos along moveDownCurve,
 * after which it takes coins from MoneyBank at random intervals while alive and while the match
 * runs. A second coroutine, started alongside, waits for the match-finished event and then raises
 * it back along moveUpCurve. The movement loops hold still while paused and stop when the
 * Damagable dies. Death raises onDestroyedEvent and starts a spinning kick that destroys the
 * object once it leaves the camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Thief : MonoBehaviour {

    public Damagable myDamage;
    private Vector3 startPos;
    private Vector3 targPos;

    public AnimationCurve moveDownCurve;
    public AnimationCurve moveUpCurve;
    public float moveDownDur = 1;
    public float moveUpDur = 1;

    bool inGame;
    bool matchFinished;

    public event Action<Thief> onDestroyedEvent;
    Vector3 size;
    public Thief myself;

    public LineRenderer myRope;
    public SimpleAnimator anim;

    void Start()
    {
        size = anim.spriteRenderer.bounds.extents;
    }

    public void init(Vector3 startPos, Vector3 targPos)
    {
        // Stored path points are shifted 0.6 along -z. The unshifted argument only places the
        // thief until moveDown's first step.
        this.startPos = startPos - Vector3.forward * 0.6f;
        transform.position = startPos;

        this.targPos = targPos - Vector3.forward*0.6f;

        inGame = true;
        matchFinished = false;
        // Both coroutines start at once; moveUp simply waits until the match finishes.
        myDamage.destroyedEvent += onDestroyed;

        StartCoroutine(moveDown());
        StartCoroutine(moveUp());

        Match.inst.finishedMatchEvent += onFinishedMatch;
    }

    void OnDestroy()
    {
        Match.inst.finishedMatchEvent -= onFinishedMatch;
    }

    void onFinishedMatch()
    {
        inGame = false;
        matchFinished = true;
    }

    void onDestroyed()
    {
        if (onDestroyedEvent != null)
        {
            // Listeners receive the inspector-assigned myself reference rather than this.
            onDestroyedEvent(myself);
        }

        die();
    }

    void die()
    {
        anim.Play("die");
        StartCoroutine(kick());
    }

    IEnumerator kick()
    {
        // Random direction inside the unit circle at a speed of up to 5, forced upward. Spin is
        // 200 to 400 degrees per second in a random direction, and gravity is 9 units per second
        // squared.
        Vector2 kickDir =  UnityEngine.Random.insideUnitCircle;
        Vector2 kickVelocity = kickDir*5;
        kickVelocity.y = Mathf.Abs(kickVelocity.y);

        float rotSpeed = 200 + UnityEngine.Random.value*200;
        float rotDir = Mathf.Sign(UnityEngine.Random.value-0.5f);

        Vector3 ropePrevPos = myRope.GetPosition(1);
        while(true)
        {
            if (!inOfCam)
            {
                Destroy(gameObject);
                break;
            }
            float currAngle = Mathf.Atan2(transform.right.y, transform.right.x)*Mathf.Rad2Deg;

            transform.rotation = Quaternion.Euler(0,0, currAngle + (rotDir * rotSpeed * Time.deltaTime));
            // The rope keeps its top at startPos height while its lower end rises 10 units per
            // second, independent of the body.
            myRope.SetPositions(new Vector3[] { new Vector3(myRope.transform.position.x, startPos.y), ropePrevPos + Vector3.up*10*Time.deltaTime });
            ropePrevPos = myRope.GetPosition(1);

            transform.position += (Vector3)(kickVelocity * Time.deltaTime);
            kickVelocity.y += -9 * Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Same bounds-overlap test as in Character, using the sprite extents read in Start.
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

    IEnumerator moveDown()
    {
        anim.Play("movedown");
        Vector3 dir = targPos - startPos;

        float t = 0;
        while(t < moveDownDur)
        {
            while(Pause.inst.IsPaused)
            {
                yield return null;
            }
            // Normalised time from 0 to 1 picks the curve's fraction of the path, and descent ends
            // after moveDownDur seconds of unpaused time.
            float tt = Mathf.Clamp01(t / moveDownDur);
            transform.position = startPos + dir*moveDownCurve.Evaluate(tt);

            t += Time.deltaTime;

            myRope.SetPositions(new Vector3[] { new Vector3(myRope.transform.position.x, startPos.y), myRope.transform.position});
            yield return null;

            // Death stops the descent before getMoney, so a thief killed on the way down never
            // takes coins.
            if (!myDamage.alive)
            {
                yield break;
            }
        }
        getMoney();

    }

    void getMoney()
    {
        StartCoroutine(gettinDatCash());
    }

    IEnumerator gettinDatCash()
    {
        anim.Play("getcash");
        while(myDamage.alive && inGame)
        {
            while (Pause.inst.IsPaused)
            {
                yield return null;
            }

            // Stops once the bank no longer exists.
            if(MoneyBank.inst == null)
            {
                yield break;
            }

            Coin c = MoneyBank.inst.getCoin();
            c.init(myself);

            // Waits a random 0 to 10 seconds between coins.
            yield return new WaitForSeconds(UnityEngine.Random.value * 10);
        }
    }

    IEnumerator moveUp()
    {
        while(!matchFinished)
        {
            yield return null;
        }
        anim.Play("movedown");
        Vector3 dir = startPos - targPos;

        float t = 0;
        while (t < moveUpDur)
        {
            while (Pause.inst.IsPaused)
            {
                yield return null;
            }

            float tt = Mathf.Clamp01(t / moveUpDur);
            transform.position = targPos + dir * moveUpCurve.Evaluate(tt);

            t += Time.deltaTime;

            myRope.SetPositions(new Vector3[] { new Vector3(myRope.transform.position.x, startPos.y), myRope.transform.position });
            yield return null;

            if(!myDamage.alive)
            {
                yield break;
            }
        }
    }
}
