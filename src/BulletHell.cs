/*
 * Fires a timed stream of bullets from the owner's gun barrel. doUltra loops amount times and
 * spawns a new UltraBullet for each shot, aimed along the owner's right axis flipped by its side
 * value.
 */
using UnityEngine;
using System.Collections;

public class BulletHell : UltraEvent
{
    public UltraBullet bulletInst;
    public float amount = 10f;
    public float delay = 0.1f;
    protected override IEnumerator doUltra()
    {
        for (int i = 0; i < amount; i++)
        {
            if (owner == null)
                yield break;

            Vector3 shootDir = owner.transform.right * -owner.side;
            Vector3 pos = owner.myGun.barrelOutPos.position;
            UltraBullet bullet = getUnusedBullet();

            Vector3 mainDir = shootDir;

            bullet.setEnemyByOwner(owner);
            bullet.Init(pos, mainDir, owner.myGun);
            // The wait varies by up to 7.5%. With delay 0.1, (Random.value - .5) * .15 spans
            // -0.075 to 0.075, so each wait falls between 0.0925 and 0.1075 seconds.
            yield return new WaitForSeconds(delay + delay * (Random.value - .5f) * .15f);
        }
    }
    protected UltraBullet getUnusedBullet()
    {
        return Instantiate(bulletInst, Vector3.zero, Quaternion.identity);
    }
}
