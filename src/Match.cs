/*
 * Runs a match between two spawners and ends it. In modes other than coop, a coroutine refreshes
 * the score each frame until one spawner's Count reaches scoreToWin. finishMatch then declares the
 * winner, blows up the loser, lights the winner, raises finishedMatchEvent and drops coins. In
 * coop the score panel is hidden and the match ends through finishCoop, which pays by survival
 * time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Match : MonoBehaviour
{
		public event System.Action finishedMatchEvent;
		public static Match inst;

		private bool paused;
		public Explosion explosionInst;
		[Space (10)]
		public Spawner leftSpawner;
		public Spawner rightSpawner;
		public float coopMatchStartTime;

		private bool matchOver;
		public Text matchPlayerScoresText;
		public Transform matchScoreHolder;
		public int scoreToWin = 5;

		void Awake ()
		{
				inst = this; 
		}

		void Start ()
		{
				MoneyCrates.inst.startGaining ();
				if (Mode.inst.getCurrModeType ().Equals (modeType.coop)) {
						matchScoreHolder.gameObject.SetActive (false);
						return;
				}
				matchPlayerScoresText.text = leftSpawner.Count.ToString ("0") + " : " + rightSpawner.Count.ToString ("0");

				paused = true;
				StartCoroutine (countTimer ());
				Pause.inst.pauseEvent += onPaused;
				Pause.inst.unpauseEvent += onUnPaused;
				GameRound.inst.roundStartedEvent += onRoundStarted;
				GameRound.inst.roundOverEvent += onRoundOver;
		}

		private void onPaused ()
		{
				paused = true;
		}

		private void onUnPaused ()
		{
				paused = false;
		}

		private void onRoundStarted ()
		{
				paused = false;
		}

		private void onRoundOver ()
		{
				paused = true;
		}

		private IEnumerator countTimer ()
		{
				matchOver = false;
				// Polled every frame. It stops as soon as either side reaches scoreToWin, for
				// example at 5 : 3.
				while (leftSpawner.Count < scoreToWin && rightSpawner.Count < scoreToWin) {
						matchPlayerScoresText.text = leftSpawner.Count.ToString ("0") + " : " + rightSpawner.Count.ToString ("0");
						yield return null;
				}
				matchPlayerScoresText.text = leftSpawner.Count.ToString ("0") + " : " + rightSpawner.Count.ToString ("0");
				finishMatch ();
		}

		private void finishMatch ()
		{
				MoneyCrates.inst.stopGaining ();
				// Only a strictly higher left Count counts as a left win, so a tie goes to the
				// right.
				bool leftWon = leftSpawner.Count > rightSpawner.Count;
				if (leftWon) {
						leftSpawner.youwon ();
						rightSpawner.youlost ();
						blowUpLoser (rightSpawner.playerPos);
				} else {
						rightSpawner.youwon ();
						leftSpawner.youlost ();
						blowUpLoser (leftSpawner.playerPos);
				}
				WinnerLight.inst.init (leftWon ? leftSpawner.playerPos : rightSpawner.playerPos);

				if (finishedMatchEvent != null) {
						finishedMatchEvent ();
				}
				matchOver = true;

				// This uses the same test as leftWon, so youWin means the left player won.
				bool youWin = leftSpawner.Count > rightSpawner.Count;

				GameOverStuff.inst.makePvpGameOver (youWin, youWin ? leftSpawner.myPlayer.charName : rightSpawner.myPlayer.charName, youWin ? leftSpawner.myPlayer.portrait : rightSpawner.myPlayer.portrait);

				if (youWin) {
						if (Mode.inst.getCurrModeType ().Equals (modeType.single)) {
								// Single mode drops 20 coins for a left win, on top of the 10 that
								// every finish drops.
								CoinDropper.inst.dropCoins (20);
						}
				}
				CoinDropper.inst.dropCoins (10);
		}

		private void blowUpLoser (Vector3 loserPos)
		{
				StartCoroutine (blowingUpProcess (loserPos));
		}

		private IEnumerator blowingUpProcess (Vector3 loserPos)
		{

				// Five explosions within two units of the loser, each with a shake and a random
				// gap of up to 0.4 s.
				for (int i = 0; i < 5; i++) {
						Vector3 pos = loserPos + (Vector3)Random.insideUnitCircle * 2;
						Explosion e = Instantiate (explosionInst, pos, Quaternion.identity);
						e.init (pos, 0, false);
						Cam.inst.Shake (0.4f, explosionInst.dur / 3, Vector3.zero);
						yield return new WaitForSeconds (Random.value * 0.4f);
				}
		}

		////////////COOP
		public void finishCoop ()
		{
				MoneyCrates.inst.stopGaining ();
				// Pays one coin per two seconds since startCountingCoopTime, rounded: 50 s gives
				// 25 coins.
				CoinDropper.inst.dropCoins ((int)Mathf.Round ((Time.time - inst.coopMatchStartTime) / 2));
				// Set before the event, so handlers see IsOver as true and MoneyBank ignores any
				// further coin losses.
				matchOver = true;
				if (finishedMatchEvent != null) {
						finishedMatchEvent ();
				}

				GameOverStuff.inst.makeCoopGameOver ();
		}

		public void startCountingCoopTime ()
		{
				coopMatchStartTime = Time.time;
		}

		public bool IsOver {
				get { return matchOver; }
		}
}
