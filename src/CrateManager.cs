/*
 * Spawns pooled crates at random intervals while a round is running and nothing is paused. Each
 * crate starts far outside the view and is aimed back through the origin. GameRound's start and
 * over events switch spawning on and off.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrateManager : MonoBehaviour
{
    public Crate crateInst;
    public float crateSpawnDefDelay = 10;

    //privates
    float nextCrateSpawnTime;
    List<Crate> crates = new List<Crate>();
    bool gameStarted;
    private void Start()
    {
        // The first spawn time is set here, before the round begins, so a crate can appear as soon
        // as GO is shown if that time has already passed.
        generateSpawnTime();

        gameStarted = false;
        GameRound.inst.roundStartedEvent += onGameStarted;
        GameRound.inst.roundOverEvent += onGameOver;
    }
    private void onGameStarted()
    {
        gameStarted = true;
    }
    void onGameOver()
    {
        gameStarted = false;
    }
    void generateSpawnTime()
    {
        // The delay is crateSpawnDefDelay times a random 0.5 to 1.5, times 0.62; with the default
        // 10 that is 3.1 to 9.3 seconds.
        nextCrateSpawnTime = Time.time + crateSpawnDefDelay * (Random.value + 0.5f) * 0.62f;
    }
    void Update()
    {
        if (!gameStarted || Pause.inst.IsPaused) { return; }

        if (Time.time > nextCrateSpawnTime)
        {
            generateCrate();
            generateSpawnTime();
        }
    }
    void generateCrate()
    {
        // Twice the larger camera dimension, used as the spawn radius so the crate starts out of
        // view.
        float maxDimention = (Mathf.Max(Cam.inst.height, Cam.inst.width)) * 2;
        float randomAngle = Random.value * 360;
        Vector3 crate_pos = new Vector3(Mathf.Cos(randomAngle * Mathf.Deg2Rad), Mathf.Sin(randomAngle * Mathf.Deg2Rad)) * maxDimention;
        // Giving -crate_pos as the direction sends the crate through the origin.
        getCrate().init(crate_pos, -crate_pos);
    }
    /// <summary>
    /// Spawns at once and restarts the interval, so the next timed crate follows a full random
    /// delay later.
    /// </summary>
    public void makeCrateNow()
    {
        generateCrate();
        generateSpawnTime();
    }
    Crate getCrate()
    {
        foreach (var item in crates)
        {
            if (!item.gameObject.activeInHierarchy)
            {
                item.gameObject.SetActive(true);
                return item;
            }
        }

        Crate c = Instantiate(crateInst, Vector3.zero, Quaternion.identity);
        crates.Add(c);
        return c;
    }
}
