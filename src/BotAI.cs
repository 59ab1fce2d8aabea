/*
 * Drives a Character without player input through two coroutines started in Start. One fires the
 * gun when the bot and its enemy move vertically in opposite directions and the aim points at the
 * enemy. The other jumps, or releases jump, to dodge projectiles and to move at random. Both loops
 * idle while roundStarted is false and end once the character is no longer alive. They share
 * myDeltaPos, the bot's per-step movement: the shooting loop writes it and the dodging loop reads
 * it as a standing-still test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BotAI : MonoBehaviour
{
    [HideInInspector]
    public Character myEnemy;
    Character myChar;
    PlayerInput myInput;
    Shoot myShoot;

    /// <summary>
    /// Width and height of the front projectile check box, which spans checkBoxSize.x toward the
    /// arena centre and half its height above and below the bot.
    /// </summary>
    Vector3 checkBoxSize = new Vector3(2, 1.5f);

    Vector3 enemyPrevPos;
    Vector3 myPrevPos;

    Vector3 enemyDeltaPos;
    Vector3 myDeltaPos;

    /// <summary>
    /// Gate for both coroutines. go() or the round-start event sets it, and the round-over event
    /// clears it.
    /// </summary>
    bool roundStarted;
    void Awake()
    {
        myChar = GetComponent<Character>();
        myInput = GetComponent<PlayerInput>();
        myShoot = GetComponent<Shoot>();
    }

    void Start()
    {
        StartCoroutine(shootSometime());
        StartCoroutine(reactSometime());

        GameRound.inst.roundStartedEvent += onRoundStarted;
        GameRound.inst.roundOverEvent += onRoundOver;
    }

    public void go()
    {
        roundStarted = true;
    }

    void onRoundStarted()
    {
        roundStarted = true;
    }

    void onRoundOver()
    {
        roundStarted = false;
    }

    IEnumerator shootSometime()
    {
        // Waits until setEnemy or the inspector assigns an enemy, so the first position snapshot
        // below never reads a missing transform.
        while(myEnemy == null)
        {
            yield return null;
        }

        enemyPrevPos = myEnemy.transform.position;
        myPrevPos = transform.position;

        while (myChar.alive)
        {
            if (myEnemy == null || !roundStarted)
            {
                yield return null;
            }
            else
            {
                // While something blocks the line toward the centre, no shot is considered and the
                // previous positions stay frozen, so the next deltas span every blocked frame.
                if (!haveObstacleInFront())
                {
                    Vector3 currEnemyPos = myEnemy.transform.position;

                    enemyDeltaPos = currEnemyPos - enemyPrevPos;
                    myDeltaPos = transform.position - myPrevPos;

                    Vector3 toEnemy = myEnemy.transform.position - transform.position;

                    Debug.DrawRay(transform.position, myShoot.shootDir.normalized * 4, Color.magenta);
                    Debug.DrawRay(transform.position, toEnemy.normalized * 4, Color.yellow);

                    // Cosine of the angle between the aim and the enemy direction. Above 0.99
                    // means the aim is within roughly 8 degrees of the enemy.
                    float dot = Vector3.Dot(toEnemy.normalized, myShoot.shootDir.normalized);
                    Debug.DrawRay(transform.position, Vector3.up * dot, Color.blue);
                    // Fires when the two move vertically against each other: the enemy's y change
                    // is below 0.1 while the bot rises, or the enemy rises by more than 0.1 per
                    // step while the bot falls. There is also a 1% chance each frame regardless.
                    if ((enemyDeltaPos.y < 0.1f && myDeltaPos.y > 0) || (enemyDeltaPos.y > 0.1f && myDeltaPos.y < 0)
                        || UnityEngine.Random.value > 0.99f)
                    {
                        if (myShoot.canShoot)
                        {
                            if (dot > 0.99f)
                            {
                                myInput.makeBotShoot();
                            }
                        }
                    }

                    enemyPrevPos = currEnemyPos;
                    myPrevPos = transform.position;
                }
                yield return null;
            }
        }
    }

    IEnumerator reactSometime()
    {
        while(myChar.alive)
        {
            if (!roundStarted)
            {
                yield return null;
            }
            else
            {


                bool bulletFront = haveBulletInFront();
                bool bulletAbove = haveBulletAbove();

                // While airborne, the bot releases jump whenever a projectile threatens, and
                // otherwise with a 10% chance per physics step.
                if (bulletFront || bulletAbove || UnityEngine.Random.value > 0.9f)
                {
                    if (myChar.inAir)
                    {
                        myInput.releaseBotJump();
                    }
                }

                // Jumps when a projectile is ahead. Otherwise a grounded bot that barely moved
                // (under 0.1) and has nothing overhead jumps with a 1% chance.
                if (bulletFront || (myDeltaPos.magnitude < 0.1f && UnityEngine.Random.value > 0.99f && !myChar.inAir && !bulletAbove))
                {
                    myInput.makeBotJump();
                }
                // Independent 10% chance per physics step of a random jump from the ground when no
                // projectile is overhead.
                if (!myChar.inAir && !bulletAbove && UnityEngine.Random.value > 0.9f)
                {
                    myInput.makeBotJump();
                }

                // Dodging runs once per physics step, while the idle wait above polls every frame.
                yield return new WaitForFixedUpdate();
            }
        }
    }

    /// <summary>
    /// Box test from the bot's x to checkBoxSize.x toward the centre, reaching 0.75 above and below
    /// its centre, for colliders in layer mask 1024. Side is the sign of x, so a bot at x = 5
    /// checks x 3 to 5. Only the first overlap is examined. It counts when the projectile's
    /// horizontal velocity has the sign of the bot's right axis and its owner is not the bot's own
    /// gun.
    /// </summary>
    bool haveBulletInFront()
    {
        Vector3 p1 = new Vector3(transform.position.x - checkBoxSize.x * myChar.side,
                                   transform.position.y - checkBoxSize.y / 2);
        Vector3 p2 = new Vector3(transform.position.x,
                                   transform.position.y + checkBoxSize.y / 2);
        Debug.DrawLine(p1, p2, Color.green);
        Collider2D col = Physics2D.OverlapArea(p1, p2, 1024);
        if (col == null)
        {
            return false;
        }
        Projectile pr = col.gameObject.GetComponent<Projectile>();
        Shoot pShoot = pr.owner;
        return (col != null && (Mathf.Sign(pr.velocity.x).Equals(Mathf.Sign(transform.right.x))) && pShoot != myChar.myGun);
    }

    /// <summary>
    /// Same test over a tall zone overhead: from the top of the front box up to one camera height
    /// above the bot, reaching 1.5 camera widths toward the centre.
    /// </summary>
    bool haveBulletAbove()
    {
        Vector3 p1 = new Vector3(transform.position.x - Cam.inst.width * 1.5f * myChar.side,
                                   transform.position.y + checkBoxSize.y / 2);
        Vector3 p2 = new Vector3(transform.position.x,
                                   transform.position.y + Cam.inst.height);

        Debug.DrawLine(p1, p2, Color.green);

        Collider2D col = Physics2D.OverlapArea(p1, p2, 1024);
        if (col == null)
        {
            return false;
        }
        Projectile pr = col.gameObject.GetComponent<Projectile>();
        Shoot pShoot = pr.owner;
        return (col != null && (Mathf.Sign(pr.velocity.x).Equals(Mathf.Sign(transform.right.x))) && pShoot != myChar.myGun);
    }

    /// <summary>
    /// Casts two camera widths toward the centre against layer mask 16384. RaycastHit2D converts to
    /// true when a collider was hit.
    /// </summary>
    bool haveObstacleInFront()
    {
        RaycastHit2D ray = Physics2D.Raycast(transform.position, -Vector3.right * myChar.side, Cam.inst.width * 2, 16384);
        return ray;
    }

    public void setEnemy(Character enemy)
    {
        myEnemy = enemy;
    }

    /// <summary>
    /// Editor gizmos for both check zones, drawn red while a projectile is detected and green
    /// otherwise, at 20% alpha.
    /// </summary>
    void OnDrawGizmos()
    {
        bool b = haveBulletInFront();
        Gizmos.color = new Color(b ? 1 : 0, !b ? 1 : 0, 0, 0.2f);
        Gizmos.DrawCube(transform.position - Vector3.right * myChar.side * checkBoxSize.x / 2, checkBoxSize);



        bool b1 = haveBulletAbove();
        Gizmos.color = new Color(b1 ? 1 : 0, !b1 ? 1 : 0, 0, 0.2f);
        Vector3 checkZone = new Vector3(Cam.inst.width * 1.5f * myChar.side, Cam.inst.height - checkBoxSize.y / 2);
        Gizmos.DrawCube(transform.position - Vector3.right * myChar.side * Cam.inst.width * 1.5f / 2, checkZone);
    }
}
