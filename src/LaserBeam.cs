/*
 * Draws a vertical beam from the top edge of the camera view down to a spawner's player and
 * animates it through chained coroutines: wakeUp widens it, Life pulses its width and cycles its
 * colour, and fallAsleep narrows and clips it before the object is destroyed. Each stage leaves
 * its loop once working is false. A death or a missing player also sets quickExit, which breaks
 * out of the stage that is running. init must run first: it subscribes to the death event, places
 * the beam, creates the end particles and shakes the camera.
 */
using UnityEngine;
using System.Collections;

public class LaserBeam : MonoBehaviour
{
		public AnimationCurve rangeCurve;
		public AnimationCurve clipCurve;
		public AnimationCurve wakeUpCurve;
		public AnimationCurve loopingCurve;
		public AnimationCurve fallAsleepCurve;
		public ParticleSystem endParticlesInst;
		public float defLifeDuration = 2f;
		public float defLoopDuration = 2f;
		public float defWakeUpDuration = 2f;
		public float defFallAsleepDuration = 2f;
		public float offsetSpeed = 1f;
		public float maxWidth = 1f;
		private ParticleSystem endParts;

		private float lifeDuration = 2f;
		private float loopduration = 1f;
		private float wakeUpDuration = 1f;
		private float fallAsleepDuration = 1f;
		private Vector4 defRange = new Vector4 (0, 0.5f, 0, 1);
		private float defClipRange = 1;
		private MeshRenderer mr;
		private bool working;
		private Spawner targSpawner;
		private bool quickExit = false;
		public AudioClip mySoundFx;
		private bool isInfinite;

		void Awake ()
		{
				mr = GetComponent<MeshRenderer> ();
		}

		public void init (Spawner _targSpawner, float lifeDuration, bool _isInfinite = false)
		{
				quickExit = false;

				// Each duration gets up to ±5% jitter: (Random.value - 0.5) * 0.1 lies in [-0.05,
				// 0.05], so a 2 s life becomes 1.9 to 2.1 s.
				this.lifeDuration = lifeDuration + lifeDuration * (Random.value - 0.5f) * 0.1f;
				loopduration = defLoopDuration + defLoopDuration * (Random.value - 0.5f) * 0.1f;
				wakeUpDuration = defWakeUpDuration + defWakeUpDuration * (Random.value - 0.5f) * 0.1f;
				fallAsleepDuration = defFallAsleepDuration + defFallAsleepDuration * (Random.value - 0.5f) * 0.1f;
				isInfinite = _isInfinite;

				// The tiling comes from the scale before updateSize stretches it.
				mr.material.SetFloat ("_TilingValue", transform.localScale.z * 2);
				targSpawner = _targSpawner;
				targSpawner.chDiedEvent += onCharDied;
				transform.position = targPos;
				endParts = Instantiate (endParticlesInst, targPos + Vector3.forward, Quaternion.identity);
				endParts.transform.SetParent (transform);
				updateSize ();
				// The shake spans the jittered life plus both ramps.
				Cam.inst.Shake (0.06f, this.lifeDuration + wakeUpDuration + fallAsleepDuration, Vector3.zero);
				turnOn ();
		}

		private void updateSize ()
		{
				// After a hard exit, the scale and position stay as they are. The playerless check
				// below also guards the properties, which read myPlayer.
				if (quickExit) {
						return;
				}

				// soft exit
				if (targSpawner.myPlayer == null) {
						doHardExit ();
						return;
				}

				Vector3 tempScale = transform.localScale;
				// Scale z is the beam length, and targPos puts the centre half that length below
				// the top edge. With the top at y=5 and the player at y=1, the length is 4.5 and
				// the centre 2.75, so the beam ends at 0.5.
				tempScale.z = distToTargChar;
				transform.localScale = tempScale;

				transform.position = targPos;
				// The particles go at the player, one unit further along z.
				endParts.transform.position = targSpawner.myPlayer.transform.position + Vector3.forward;
		}

		private void onCharDied ()
		{
				// hard exit
				targSpawner.chDiedEvent -= onCharDied;
				doHardExit ();
		}

		/// <summary>
		/// quickExit makes the running stage yield break, and clearing working stops the stage
		/// loops.
		/// </summary>
		private void doHardExit ()
		{
				quickExit = true;
				working = false;
		}

		private void destroyme ()
		{
				targSpawner.chDiedEvent -= onCharDied;
				Destroy (gameObject);
		}

		private IEnumerator wakeUp ()
		{
				float t = 0;
				SoundManager.inst.PlayClip (mySoundFx, true);
				// t advances by frame time, and the width follows wakeUpCurve as normalised time
				// goes from 0 to 1.
				while (t < wakeUpDuration && working) {
						float lifetime = Mathf.Clamp01 (t / wakeUpDuration);
						float widthValue = maxWidth * wakeUpCurve.Evaluate (lifetime);
						mr.material.SetFloat ("_Width", widthValue);
						mr.material.SetFloat ("_OffsetValue", Time.time * offsetSpeed);
						if (quickExit) {
								yield break;
						}
						// soft exit
						if (targSpawner.myPlayer == null) {
								doHardExit ();
						}
						updateSize ();
						t += Time.deltaTime;
						yield return null;
				}

				// Reached after turnOff too. Life and fallAsleep then skip their loops because
				// working is false, and the beam is destroyed.
				StartCoroutine (Life ());	
		}

		private IEnumerator Life ()
		{
				float startTime = Time.time;
				// With isInfinite set, lifeDuration no longer matters, so only turnOff or a hard
				// exit ends this stage.
				while (working && (Time.time - startTime < lifeDuration || isInfinite)) {
						// Not clamped: lifetime counts elapsed loops, so the colour repeats every
						// loopduration seconds. Past 1, the width follows the curve's own wrap
						// settings.
						float lifetime = (Time.time - startTime) / loopduration;
						float widthValue = maxWidth * loopingCurve.Evaluate (lifetime);
						mr.material.SetFloat ("_Width", widthValue);
						mr.material.SetFloat ("_OffsetValue", Time.time * offsetSpeed);
						if (quickExit) {
								yield break;
						}
						// soft exit
						if (targSpawner.myPlayer == null) {
								doHardExit ();
						}
						updateChannelFactor (lifetime);
						updateSize ();
						yield return null;
				}
				StartCoroutine (fallAsleep ());
		}

		private IEnumerator fallAsleep ()
		{
				float t = 0;
				while (t < fallAsleepDuration && working) {
						float lifetime = Mathf.Clamp01 (t / fallAsleepDuration);
						float rangeValue = rangeCurve.Evaluate (lifetime);
						// The x of _Range and the clip range follow their curves, while y stays at
						// defRange's 0.5.
						mr.material.SetVector ("_Range", new Vector4 (rangeValue, defRange.y, 0, 0));
						float clipValue = clipCurve.Evaluate (lifetime);
						mr.material.SetFloat ("_ClipRange", clipValue);

						float widthValue = maxWidth * fallAsleepCurve.Evaluate (lifetime);
						mr.material.SetFloat ("_Width", widthValue);
						mr.material.SetFloat ("_OffsetValue", Time.time * offsetSpeed);
						if (quickExit) {
								yield break;
						}
						// soft exit
						if (targSpawner.myPlayer == null) {
								doHardExit ();
						}
						updateSize ();
						t += Time.deltaTime;
						yield return null;
				}
				destroyme ();
		}

		private void updateChannelFactor (float lifetime)
		{
				// Three sines a third of a period apart always sum to zero, so the raw channels
				// always sum to 3*0.4 = 1.2 and normalising never divides by zero. At lifetime 0
				// the channels are 0.4, 0.83 and -0.03 before normalising.
				float red = Mathf.Sin (lifetime * 2 * Mathf.PI) * 0.5f + 0.4f;
				float green = Mathf.Sin ((lifetime + 1 / 3f) * 2 * Mathf.PI) * 0.5f + 0.4f;
				float blue = Mathf.Sin ((lifetime + 2 / 3f) * 2 * Mathf.PI) * 0.5f + 0.4f;
				float normalize = 1 / (red + green + blue);
				red *= normalize;
				green *= normalize;
				blue *= normalize;

				mr.material.SetVector ("_ChannelFactor", new Vector4 (red, green, blue, 1));
		}

		public void turnOn ()
		{
				working = true;
				// Resets the parameters that fallAsleep changes, so a restart begins at the full
				// range and in pure red.
				mr.material.SetVector ("_Range", defRange);
				mr.material.SetFloat ("_ClipRange", defClipRange);
				mr.material.SetVector ("_ChannelFactor", new Vector4 (1, 0, 0, 1));
				StartCoroutine (wakeUp ());
		}

		public void turnOff ()
		{
				working = false;
		}


		Vector3 targPos {
				get {
						Vector3 pos = topSidePos;
						pos.y -= transform.localScale.z / 2;
						return pos;
				}
		}

		Vector3 topSidePos {
				get {
						// Reads myPlayer directly, so callers must first make sure it is not null.
						Vector3 res = targSpawner.myPlayer.transform.position;
						// The top of the view is the camera's y plus its orthographic size, and z
						// 2 gives the beam a fixed depth.
						res.y = Cam.inst.tr.position.y + Cam.inst.height;
						res.z = 2;
						return res;
				}
		}

		float distToTargChar {
				get {
						return topSidePos.y - targSpawner.myPlayer.transform.position.y + 0.5f;
				}
		}
}
