/*
 * Moves a coin toward a thief, adding an acceleration toward the target to its velocity each
 * frame. If the thief dies first, the coin turns back toward the MoneyBank. A coin that gets
 * within 0.1 of the thief costs the bank a coin, while one that gets back to the bank is simply
 * removed. Outside coop mode the coin destroys itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
		private Thief targThief;
		private Transform targObj;
		private Vector3 velocity;
		public float speed = 4;
		private Vector3 targPos;
		private bool moving;
		private bool movingToBank;

		public void init (Thief _targThief)
		{
				targThief = _targThief;
				targObj = _targThief.transform;

				Vector3 pos = transform.position;
				pos.z = -1;
				transform.position = pos;
				targPos = targObj.position;
				targPos.z = transform.position.z;
				moving = true;
				movingToBank = false;
		}

		void Update ()
		{

				if (!Mode.inst.getCurrModeType ().Equals (modeType.coop)) {
						Destroy (gameObject);
				}

				if (Pause.inst.IsPaused) {
						return;
				}

				if (!moving) {
						return;
				}
				// movingToBank makes restoreCoin run only once per coin.
				if (!targThief.myDamage.alive && !movingToBank) {
						MoneyBank.inst.restoreCoin ();
						targObj = MoneyBank.inst.transform;
						targPos = targObj.position;
						targPos.z = transform.position.z;
						movingToBank = true;
				}
				Vector3 forceVec = targPos - transform.position;

				// desTroy
				if (forceVec.magnitude < 0.1f) {
						if (!movingToBank) {
								MoneyBank.inst.loseCoin ();
						}
						Destroy (gameObject);
				}

				// The acceleration grows with distance and nothing damps the velocity, so the coin
				// can swing past its target before it gets within 0.1.
				velocity += forceVec * speed * Time.deltaTime;
				transform.position += velocity * Time.deltaTime;
		}
}
