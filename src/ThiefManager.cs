/*
 * Spawns thieves over the money bank while a round is active, and allows more of them as kills
 * rise. The makeThiefs coroutine is started once in Start and waits for the first round to start.
 * It then spawns a thief whenever fewer are alive than maxAmountThiefs. Once a match finishes, the
 * loop exits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThiefManager : MonoBehaviour {
	public static ThiefManager inst;

	[HideInInspector]
	public int killedThiefsAmount;

	[Space(20)]
	public float amountKilledThiefsForMaxDifficulty = 20f;
	public float maxAmountThiefs = 1f;
	public float maxDifficulty = 10f;

	public Thief thiefInst;

	List<Thief> aliveThiefs = new List<Thief>();
	public AnimationCurve difficultyCurve;
	bool inCoop;
	void Awake()
	{
		inst = this;
	}
	// Use this for initialization
	void Start () {
		GameRound.inst.roundStartedEvent += onRoundStarted;
		Match.inst.finishedMatchEvent += onMatchFinished;

		StartCoroutine( makeThiefs() );
	}

	void onRoundStarted()
	{
		inCoop = true;
		killedThiefsAmount = 0;
	}

	void onMatchFinished()
	{
		inCoop = false;
		foreach(Thief t in aliveThiefs)
		{
			t.onDestroyedEvent -= onThiefDied;
		}
		aliveThiefs.Clear();
	}

	IEnumerator makeThiefs()
	{
		while( !inCoop )
		{
			yield return null;
		}
		while( inCoop )
		{
			if( aliveThiefs.Count >= maxAmountThiefs )
			{
				yield return null;
			}
			else
			{
				Thief th = Instantiate( thiefInst, transform.position, Quaternion.identity );
				th.transform.SetParent(transform.parent);
				// The target is the bank center plus a random offset within half the zone size: a
				// zone of (4,2) gives x in -2..2 and y in -1..1.
				Vector3 targpos = (MoneyBankPlatform.inst.centerPos) + new Vector3( Random.Range(-MoneyBankPlatform.inst.thiefZoneSize.x, MoneyBankPlatform.inst.thiefZoneSize.x),  Random.Range(-MoneyBankPlatform.inst.thiefZoneSize.y, MoneyBankPlatform.inst.thiefZoneSize.y) )/2f;
				Vector3 startpos = targpos;
				startpos.y = Cam.inst.tr.position.y + Cam.inst.height*1.5f;
				th.init(startpos, targpos);

				th.onDestroyedEvent += onThiefDied;
				aliveThiefs.Add(th);
				yield return new WaitForSeconds(Random.value*4f);
			}
		}
	}


	void onThiefDied(Thief th)
	{
		th.onDestroyedEvent -= onThiefDied;
		aliveThiefs.Remove(th);
		killedThiefsAmount++;
		
		// Ten of 20 kills gives t 0.5 and a limit of 10 times curve(0.5); a fractional limit such
		// as 2.5 still lets 3 thieves be alive.
		float t = Mathf.Clamp01(killedThiefsAmount/amountKilledThiefsForMaxDifficulty);
		maxAmountThiefs = maxDifficulty * difficultyCurve.Evaluate(t); 
	}
}
