/*
 * Queues coin drops requested through the static instance, then spawns them one at a time at
 * random points around the camera's position, pausing briefly between spawns.
 */
using UnityEngine;
using System.Collections;

// Drops crate coins around the camera view.
public class CoinDropper : MonoBehaviour
{
	public static CoinDropper inst;
	public CrateCoin crateCoinInst;
	/// <summary>
	/// Pending coin count: dropCoins adds to it and the coroutine subtracts one per spawned coin.
	/// </summary>
	int toDropYet;
	
	void Awake()
	{
		inst = this;
	}
	
	void Start()
	{
		toDropYet = 0;
		StartCoroutine(droppingProcess());
	}
	
	public void dropCoins(int amount)
	{
		toDropYet += amount;
	}

	IEnumerator droppingProcess()
	{
		while(true)
		{
			while(toDropYet == 0)
			{
				yield return null;
			}
			while(toDropYet > 0)
			{
				// drop one coin
				Vector3 pos = new Vector3(Cam.inst.tr.position.x + Random.Range( - Cam.inst.width,Cam.inst.width),	Cam.inst.tr.position.y + Random.Range( - Cam.inst.height,Cam.inst.height));
				CrateCoin c = Instantiate(crateCoinInst, pos, Quaternion.identity);
				c.init(true,1);
				
				toDropYet -- ;
				// Random.value lies between 0 and 1, so each pause lasts at most 0.1 seconds.
				yield return new WaitForSeconds(Random.value / 10);
			}
	
		}
	}
}
