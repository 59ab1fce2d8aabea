/*
 * Holds the centre and half-size of the thief zone and disables itself outside coop. init sets
 * both values. The gizmo doubles the half-size because DrawWireCube takes the full size.
 */
using UnityEngine;

public class MoneyBankPlatform : MonoBehaviour
{
		public static MoneyBankPlatform inst;
		public GameObject castleTheme;
		public GameObject hellTheme;
		public Vector3 thiefZoneSize = new Vector3 (1, 1);
		public Vector3 centerPos;

		void Awake ()
		{
				inst = this;
		}

		void Start ()
		{
				if (!Mode.inst.getCurrModeType ().Equals (modeType.coop)) {
						gameObject.SetActive (false);
				}
		}

		public void init (Vector3 _thiefZoneSize, Vector3 _centerPos)
		{
				thiefZoneSize = _thiefZoneSize;
				centerPos = _centerPos;
		}

		void OnDrawGizmos ()
		{
				Gizmos.color = Color.magenta;
				Gizmos.DrawWireCube (centerPos, thiefZoneSize * 2);
				Gizmos.DrawSphere (centerPos, 0.2f);
		}
}
