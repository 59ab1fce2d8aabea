/*
 * Holds a level's bounds, name and price. Start fits the camera to the bounds, and unlocked
 * reports whether the level can be played.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
		public static Level inst;

		public Transform obstacleHolder;

		[Space (20)]
		public bool defUnlock;
		public bool initialized;

				public Vector3 size = new Vector3 (1, 1);
				public string lvlName = "lvlX";
				public int price = 60;				

		public bool unlocked {
				get {
						// A full purchase unlocks every level before any stored flag is read.
						if (IAPShit.inst.boughtall) {
								return true;
						}

						// The first read stores the default flag under the key. A defUnlock level
						// is playable whatever value is stored.
						if (!PlayerPrefs.HasKey (storeKey)) {
								PlayerPrefs.SetInt (storeKey, defUnlock ? 1 : 0);
						}

						if (defUnlock) {
								return true;
						}

						return PlayerPrefs.GetInt (storeKey) == 1;
				}
		}

		public string storeKey {
				get {
						return "unlocked" + lvlName;
				}
		}

		void Awake ()
		{
				inst = this;
				initialized = false;
		}

		void Start ()
		{
				Cam.inst.fitInQuad (size);
				initialized = true;
		}

		void OnDrawGizmos ()
		{
				Gizmos.color = Color.grey;
				Gizmos.DrawWireCube (transform.position, size);
		}
}
