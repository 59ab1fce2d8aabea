/*
 * Marks crate icons for the character this spawner creates. Each crate-shot event marks the first
 * amount icons. All icons are cleared when that character triggers an ultra or dies.
 */
using UnityEngine;

public class UltraCratesUI : MonoBehaviour
{
    public Spawner myCharSpawner;
    public UltraCrateIcon[] crates;

    Character trackChar;

    void Start()
    {
        UltraEventCreator.inst.ultraCreated += onUltraCreated;
        myCharSpawner.chCreatedEvent += onCharCreated;
        myCharSpawner.chDiedEvent += onCharDead;

        unmarkCrates();
    }

    void unmarkCrates()
    {
        for (int i = 0; i < crates.Length; i++)
        {
            crates[i].unmark();
        }
    }
    void onUltraCreated(Character ownerChar)
    {
        // Ultras owned by other characters leave these icons unchanged.
        if (ownerChar == trackChar)
            unmarkCrates();
    }
    void onCharCreated(Character crChar)
    {
        trackChar = crChar;
        trackChar.shotCrateEvent += onCrateShot;
    }
    void onCharDead()
    {
        unmarkCrates();
    }
    void onCrateShot(int amount)
    {
        // Marking only adds: icons past amount keep their previous state until the next clear.
        for (int i = 0; i < amount; i++)
        {
            crates[i].mark();
        }
    }
}
