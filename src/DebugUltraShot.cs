/*
 * Picks the left or right spawner with equal odds and fires a balloon ultra event for it, but only
 * when that spawner has a player.
 */
using UnityEngine;

public class DebugUltraShot : MonoBehaviour
{
    public void doShot()
    {
        Spawner rSpawner = GameObject.FindGameObjectWithTag(Random.value > 0.5f ? "LeftSpawner" : "RightSpawner").GetComponent<Spawner>();

        if (rSpawner.myPlayer != null)
        {
            UltraEventCreator.inst.createUltraEvent(rSpawner,UltraType.balloon, true);
        }
    }
}
