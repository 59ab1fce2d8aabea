/*
 * Central factory for ultra events, reached through the static inst set in Awake. createUltraEvent
 * can pick a random type, then spawns a UseUltra at the owner's position and passes it the spawner
 * and the type. createThisEventNow instantiates the matching event prefab, raises ultraCreated for
 * the owner and starts the event. getUltraTypeName maps a type to its prefab's display name, or
 * returns an empty string for a type with no branch.
 */
using UnityEngine;

public class UltraEventCreator : MonoBehaviour
{
    public static UltraEventCreator inst;
    public UltraEvent bulletHellInst, fallsteroidInst, jetpackUltraInst, shieldUltraIns, ceilingUltraIns, cloudsUltraIns, balloonUltraIns;

    public event System.Action<Character> ultraCreated;
    public UseUltra useUltraInst;

    void Awake()
    {
        inst = this;
    }
    public void createUltraEvent(Spawner chOwner, UltraType whatUltra, bool any = false)
    {
        // When any is false, the whatUltra passed in is used unchanged.
        if (any)
        {
            float randVal = Random.value;
            // Two-stage roll. Below 0.5 (50%): shield 0.4, jetpack 0.4, clouds 0.2, which gives
            // 20%, 20% and 10% overall. From 0.5 to 0.8 (30%): fallsteroid 0.3 and ceiling 0.7,
            // which gives 9% and 21%. From 0.8 up (20%): bullethell 0.6 and balloon 0.4, which
            // gives 12% and 8%.
            if (randVal < 0.5f)
            {
                randVal = Random.value;
                if (randVal < 0.4f)
                {
                    whatUltra = UltraType.shield;
                }
                else if (randVal >= 0.4f && randVal < 0.8f)
                {
                    whatUltra = UltraType.jetpack;
                }
                else if (randVal >= 0.8f)
                {
                    whatUltra = UltraType.clouds;
                }
            }
            else if (randVal >= 0.5f && randVal < 0.8f)
            {
                randVal = Random.value;
                if (randVal < 0.3f)
                {
                    whatUltra = UltraType.fallsteroid;
                }
                else if (randVal >= 0.3f)
                {
                    whatUltra = UltraType.ceiling;
                }
            }
            else if (randVal >= 0.8f)
            {
                randVal = Random.value;
                if (randVal < 0.6f)
                {
                    whatUltra = UltraType.bullethell;
                }
                else if (randVal >= 0.6f)
                {
                    whatUltra = UltraType.balloon;
                }
            }
        }
        Vector3 spawnPos = chOwner.myPlayer.transform.position;
        // z is fixed at 2 whatever the player's depth.
        spawnPos.z = 2f;
        UseUltra usUltra = Instantiate(useUltraInst, spawnPos, Quaternion.identity);
        usUltra.init(chOwner, whatUltra);

        // Two coins drop on every call, whichever type is chosen.
        CoinDropper.inst.dropCoins(2);
    }
    /// <summary>
    /// Runs the given event immediately, with no selection roll. The spawner's myPlayer is both the
    /// ultraCreated argument and the event's owner.
    /// </summary>
    public void createThisEventNow(Spawner chOwner, UltraType targEvent)
    {
        UltraEvent _createdEvent = null;
        // Each branch instantiates the prefab that matches the type, always at the origin with no
        // rotation.
        if (targEvent.Equals(UltraType.bullethell))
        {
            _createdEvent = Instantiate(bulletHellInst, Vector3.zero, Quaternion.identity);
        }
        else if (targEvent.Equals(UltraType.fallsteroid))
        {
            _createdEvent = Instantiate(fallsteroidInst, Vector3.zero, Quaternion.identity);
        }
        else if (targEvent.Equals(UltraType.jetpack))
        {
            _createdEvent = Instantiate(jetpackUltraInst, Vector3.zero, Quaternion.identity);
        }
        else if (targEvent.Equals(UltraType.shield))
        {
            _createdEvent = Instantiate(shieldUltraIns, Vector3.zero, Quaternion.identity);
        }
        else if (targEvent.Equals(UltraType.ceiling))
        {
            _createdEvent = Instantiate(ceilingUltraIns, Vector3.zero, Quaternion.identity);
        }
        else if (targEvent.Equals(UltraType.clouds))
        {
            _createdEvent = Instantiate(cloudsUltraIns, Vector3.zero, Quaternion.identity);
        }
        else if (targEvent.Equals(UltraType.balloon))
        {
            _createdEvent = Instantiate(balloonUltraIns, Vector3.zero, Quaternion.identity);
        }
        // Raised before init, so listeners hear of the ultra before the event's coroutine starts.
        if (ultraCreated != null)
        {
            ultraCreated(chOwner.myPlayer);
        }
        _createdEvent.init(chOwner.myPlayer);
    }

    public string getUltraTypeName(UltraType targType)
    {
        if (targType.Equals(UltraType.bullethell))
        {
            return bulletHellInst.myName;
        }
        else if (targType.Equals(UltraType.fallsteroid))
        {
            return fallsteroidInst.myName;
        }
        else if (targType.Equals(UltraType.jetpack))
        {
            return jetpackUltraInst.myName;
        }
        else if (targType.Equals(UltraType.shield))
        {
            return shieldUltraIns.myName;
        }
        else if (targType.Equals(UltraType.ceiling))
        {
            return ceilingUltraIns.myName;
        }
        else if (targType.Equals(UltraType.clouds))
        {
            return cloudsUltraIns.myName;
        }
        else if (targType.Equals(UltraType.balloon))
        {
            return balloonUltraIns.myName;
        }
        return string.Empty;
    }
}
