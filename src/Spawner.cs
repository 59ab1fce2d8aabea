/*
 * Spawns and tracks the character for one side, left for prefix "01" and right for "02", paired
 * with otherSpawner. Start picks the prefab whose name is saved for this side and moves the spawn
 * point to the object tagged Spawn plus the prefix. It then subscribes to the round events and to
 * the other spawner's events. Update spawns a character when its player taps or presses jump, or
 * spawns a bot on the right in single mode. A death raises chDiedEvent, which the other spawner
 * adds to Count, and reports the round over.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : MonoBehaviour {
	public Transform plInitPos;


	Character plInst;
	Character pl;

	[Space(20)]
	public Transform handStartPos;
	public Transform handFinishPos;
	public CrateManager healthCrater; //заспавнит аптечку если повезет

	Vector3 size;

	public bool arrived;
	public AudioClip spawnSound;

	/// <summary>
	/// These flags mark that this side has already joined; only coop mode checks them, and that
	/// check blocks rejoining.
	/// </summary>
	bool pl01CoopPlayedCreated;
	bool pl02CoopPlayedCreated;

	BotAI bot;

	int myPlCount;

	public Spawner otherSpawner;

	Spawner myself;

	public event System.Action<Character> chCreatedEvent;
	public event System.Action chDiedEvent;

	public HealthBar myHealthBar;

	public string playerPrefix = "XX";

	public List <Character> charInstances = new List<Character>();

	void Awake()
	{
		myself = GetComponent<Spawner>();
	}

	// Use this for initialization
	void Start () {
		string charname = PlayerPrefs.GetString(plPrefsInstName);
		foreach(Character ch in charInstances)
		{
			if( ch.charName.Equals(charname))
			{
				plInst = ch;
				break;
			}
		}
		myPlCount = 0;
		// GameRound.inst and otherSpawner must already be set when Start runs.
		GameRound.inst.roundStartedEvent += onRoundStarted;
		GameRound.inst.roundOverEvent += onRoundOver;
		otherSpawner.chDiedEvent += onOppositeCharDied;
		otherSpawner.chCreatedEvent += onOppositeCharCreated;
		GameObject g = GameObject.FindGameObjectWithTag("Spawn" + playerPrefix);
		setSpawnPos(g.transform.position);
		if(IsLeft)
		{
			Instruction.inst.setLeftInstruction("TAP TO JOIN");
		}
		else
		{
			Instruction.inst.setRightInstruction("TAP TO JOIN");
		}
	}

	void onRoundStarted()
	{
		pl.roundStarted();
	}

	void onRoundOver()
	{
		pl.roundOver();
	}

	void onOppositeCharDied()
	{
		myPlCount ++;
	}

	void onOppositeCharCreated(Character ch)
	{
		// When the opponent spawns, this side's current character is healed by 999.
		if(pl != null)
		{
			pl.myDamage.Heal(999f);
		}
	}

	// Update is called once per frame
	void Update () {

		if( Match.inst.IsOver )
		{
			if(IsLeft)
			{
				Instruction.inst.clearLeftInstruction();
			}
			else
			{
				Instruction.inst.clearRightInstruction();
			}
			return;
		}
		if( playerPrefix == "01" )
		{
			if( PlayerTouch.inst.pl01Touch || Input.GetButtonDown("Jump01") )
			{
				if( pl == null )
				{
					if( !Mode.inst.getCurrModeType().Equals(modeType.online) )
					{
						// Outside coop, a side may join again after each death; in coop, only its
						// first join passes.
						if( !Mode.inst.getCurrModeType().Equals(modeType.coop) || !pl01CoopPlayedCreated )
						{
							moveChar();
							pl01CoopPlayedCreated = true;
						}
					}
				}
			}
		}
		if( playerPrefix == "02" )
		{
			if( !Mode.inst.getCurrModeType().Equals(modeType.single) )
			{
				if( PlayerTouch.inst.pl02Touch || Input.GetButtonDown("Jump02") )
				{
					if( pl == null )
					{
						if( !Mode.inst.getCurrModeType().Equals(modeType.online) )
						{
							if( !Mode.inst.getCurrModeType().Equals(modeType.coop) || !pl02CoopPlayedCreated )
							{
								moveChar();
								pl02CoopPlayedCreated = true;
							}
						}
					}
				}
			}
		}

		//бот
		if( playerPrefix == "02" )
		{
			if( Mode.inst.getCurrModeType().Equals(modeType.single) )
			{
				if( pl == null )
				{
					// A Random.value above 0.95 is about a 5% chance per frame, so about 20 frames
					// pass on average, and the bot appears only if ground lies below the spawn
					// point.
					if( Random.value > 0.95f && hasGroundBelowBot() )
					{
						moveChar();

						bot = pl.gameObject.AddComponent<BotAI>();
					}
				}
				if( bot != null )
				{
					// getEnemy returns null until the left player joins, so this retries every
					// frame until the bot has an enemy.
					if( pl!= null && bot.myEnemy == null )
					{
						bot.setEnemy( getEnemy() );
					}
				}
			}
		}
	}

	public Character moveChar()
	{
		if(IsLeft)
		{
			Instruction.inst.clearLeftInstruction();
		}
		else
		{
			Instruction.inst.clearRightInstruction();
		}
		arrived = false;
		// The character appears at the spawn point; arrived is false only while this call runs.
		pl = Instantiate(plInst, handFinishPos.position, Quaternion.identity);
		pl.Init(handFinishPos.position, playerPrefix, myself);
		pl.transform.SetParent(transform);
		SoundManager.inst.PlayClip(spawnSound,true);
		pl.transform.SetParent(null);

		arrived = true;

		if( chCreatedEvent != null )
		{
			chCreatedEvent(pl);
		}
		pl.chDeadEvent += onPlDead;
		pl.myDamage.damagedEvent += onPlDamaged;
		myHealthBar.setCharacter(pl);
		return pl;
	}

	bool hasGroundBelowBot()
	{
		// Casts straight down from the spawn point, for twice the camera height, against layer 8
		// only; the hit converts to true when a collider is found.
		RaycastHit2D hit = Physics2D.Raycast(handFinishPos.position, -Vector3.up, Cam.inst.height*2f, 1 << 8);
		return hit;
	}

	void onPlDead()
	{
		pl.chDeadEvent -= onPlDead;
		pl.myDamage.damagedEvent -= onPlDamaged;
		if( chDiedEvent != null )
		{
			chDiedEvent();
		}
		// The death ends the round for this side, and in coop the prompt tells the player they
		// cannot rejoin.
		GameRound.inst.RoundOver(myself);

		bool coop = Mode.inst.getCurrModeType().Equals(modeType.coop);

		if(IsLeft)
		{
			Instruction.inst.setLeftInstruction(coop?"CAN'T REJOIN IN COOP":"TAP TO JOIN");
		}
		else
		{
			Instruction.inst.setRightInstruction(coop?"CAN'T REJOIN IN COOP":"TAP TO JOIN");
		}
	}

	void onPlDamaged()
	{
		// Each hit has about a 20% chance of dropping a health crate.
		if( Random.value > 0.8f )
		{
			healthCrater.makeCrateNow();
		}
	}

	public void setSpawnPos(Vector3 pos)
	{
		handFinishPos.position = pos;
	}

	public void youwon()
	{
		if(pl != null)
		{
			pl.youWon();
		}
	}

	public void youlost()
	{
		if(pl != null)
		{
			pl.youLost();
		}
	}

	string plPrefsInstName
	{
		get
		{
			// Any prefix other than "01" reads the right-side name.
			return playerPrefix == "01"?"leftCharName":"rightCharName";
		}
	}

	public bool IsPlayerReady
	{
		get
		{
			return pl != null;
		}
	}

	/// <summary>
	/// Counts how many times the opposing character has died since Start.
	/// </summary>
	public int Count
	{
		get
		{
			return myPlCount;
		}
	}

	public Vector3 playerPos
	{
		get
		{
			return pl.transform.position;
		}
	}

	public Character myPlayer
	{
		get
		{
			return pl;
		}
	}

	public Character getEnemy()
	{
		return otherSpawner.myPlayer;
	}

	public bool IsLeft
	{
		get{return playerPrefix.Equals("01");}
	}
	public bool IsRight
	{
		get{return playerPrefix.Equals("02");}
	}

	void OnDrawGizmos()
	{
		if(handStartPos != null && handFinishPos != null)
		{
			Debug.DrawLine(handStartPos.position, handFinishPos.position, Color.gray);
		}
	}
}
