/*
 * Ultra that reuses the current Jetpack if this owner has it, or else spawns one at the owner. It
 * ends when the jetpack stops being alive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JetpackUltra : UltraEvent {
    public Jetpack jetpackInst;

    protected override IEnumerator doUltra() {
        Jetpack jet = null;

        if (Jetpack.inst != null && Jetpack.inst.hasThisOwner(owner)) {
            jet = Jetpack.inst;
        } else {
            jet = Instantiate(jetpackInst, owner.transform.position, Quaternion.identity);
            jet.init(owner);
        }

        while (jet.alive) {
            yield return null;
        }
    }
}
