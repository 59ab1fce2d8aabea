/*
 * Ultra that spawns a ShieldUltraObj at the owner's position, waits until it reports not alive,
 * then destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShieldUltra : UltraEvent {
    public ShieldUltraObj shieldUltraObjInst;

    protected override IEnumerator doUltra() {
        ShieldUltraObj sh = Instantiate(shieldUltraObjInst, owner.transform.position, Quaternion.identity);
        sh.init(owner);

        while (sh.alive) {
            yield return null;
        }

        Destroy(sh.gameObject);
    }
}
