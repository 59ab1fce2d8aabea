/*
 * Single-shot projectile whose vertical speed follows a sine wave while its horizontal speed stays
 * as launched.
 */
using UnityEngine;
using System.Collections.Generic;

public class NinjaBullet : Projectile {
    public float ampl = 1;
    public float freq = 1;

    public override Vector3[] getDirections(Vector3 mainDir) {
        List<Vector3> dirs = new List<Vector3>();
        dirs.Add(mainDir);
        return dirs.ToArray();
    }

    public override Vector3[] getPositions(Vector3 mainPos, Vector3 mainDir) {
        List<Vector3> poss = new List<Vector3>();
        poss.Add(mainPos);
        return poss.ToArray();
    }

    protected override void calcVelocity() {
        base.calcVelocity();
        // The y speed is replaced, not added to: ampl*sin(pi*freq*time). With freq 1 it repeats
        // every 2 seconds of game time, and the phase is shared by all bullets.
        velocity.y = ampl * Mathf.Sin(Time.time * Mathf.PI * freq);
    }
}
