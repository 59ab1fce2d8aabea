/*
 * After base setup, rebuilds collisionMask from the owner's prefix: layer 11 for "01", else layer
 * 9, plus layers 12, 14 and 19.
 */
using UnityEngine;

public class ButtmanShoot : PlayerShoot {
    public override void init(BaseChar owner, Transform objDirection) {
        base.init(owner, objDirection);
        int enemyLayer = owner.prefix == "01" ? 11 : 9;
        collisionMask = (1 << enemyLayer | 1 << 12 | 1 << 14 | 1 << 19);
    }
}
