/*
 * Drives the main camera. Each LateUpdate eases the transform toward targetPos with SmoothDamp,
 * adds random jitter while a timed shake runs, and springs the scaler's target width toward the
 * pixel width chosen by fitInQuad. Shake saves the position once, and a coroutine later clears the
 * flag and puts x and y back. Listeners to camPosUpdatedEvent are told after all of this, every
 * frame.
 */
using UnityEngine;
using System.Collections;

public class Cam : MonoBehaviour
{
		public event System.Action camPosUpdatedEvent;
		public static Cam inst;
		public Camera cam;	
		public ScaleWidthCamera myScaler;
		[HideInInspector]
		public Transform tr;
		public float defSmoothTime = 0.1f;
		private float smoothTime = 0.3f;
		public float defWidth = 8;
		public float defHeight = 1;
		private float targWidth = 14;
		private Vector3 targetPos;
		private bool shaking;
		private Vector3 shakeDir;
		private float shakeForce;
		private Vector3 savedShakePos;
		private IEnumerator shakeTimer;
		private Vector3 velocity;
		private float widthVel;

		void Awake ()
		{
				inst = this;
				tr = transform;
				targetPos.z = transform.position.z;
				smoothTime = defSmoothTime;
				makeDefaultSize ();
		}

		private void makeDefaultSize ()
		{
				// Keeps the screen's aspect: with defWidth 8 on a 1920x1080 screen, defHeight is
				// 8*1080/1920 = 4.5.
				defHeight = defWidth * (float)Screen.height / Screen.width;
				fitInQuad (new Vector3 (defWidth, defHeight));

		}

		public void fitInQuad (Vector3 size)
		{
				// A quad that is not wider than tall fits by height instead: size (2,4) on
				// 1920x1080 needs a width of 1920*4/1080 ≈ 7.11.
				bool widthLess = size.x > size.y;	
				float widthToFit = size.x;
				if (!widthLess) {
						widthToFit = Screen.width * size.y / Screen.height;
				}
				// Converted to scaler pixels and rounded up, so targWidth is in pixels while size
				// is in world units.
				targWidth = ((int)Mathf.Ceil (widthToFit * myScaler.pixelsToUnits));
		}

		void LateUpdate ()
		{
				Vector3 targ = targetPos;
				targ.z = tr.position.z;
				tr.position = Vector3.SmoothDamp (tr.position, targ, ref velocity, smoothTime);

				if (shaking) {
						Vector3 pos = tr.position;
						// With a zero shakeDir the jitter can point any way inside the unit
						// circle; otherwise it lies along shakeDir, scaled by a factor in [-0.5,
						// 0.5].
						Vector3 addVec = (shakeDir == Vector3.zero ? (Vector3)Random.insideUnitCircle : shakeDir * (Random.value - 0.5f)) * shakeForce;
						pos += addVec;
						tr.position = pos;
				}

				// This local hides the field: it starts from the scaler's current width and
				// springs toward the field, with widthVel carrying the speed between frames.
				float targWidth = myScaler.targetWidth;
				SpringAnim.springFloat (ref targWidth, ref widthVel, this.targWidth, 0.8f, 4 * Mathf.PI, Time.deltaTime);
				myScaler.targetWidth = ((int)Mathf.Ceil (targWidth));
				if (camPosUpdatedEvent != null) {
						camPosUpdatedEvent ();
				}
		}

		public float height {		
				get { return cam.orthographicSize; }
				set { cam.orthographicSize = value; }
		}

		public float width {
				get { return Screen.width * height / Screen.height; }
		}


		public float TargHeight {
				get { return targWidth * Screen.height / Screen.width; }
		}

		public float TargWidth {
				get { return targWidth; }
		}

		public void Shake (float force, float duration, Vector3 dir)
		{
				shakeDir = dir;
				shakeForce = force;
				// Restarting a running shake keeps the first saved position, so the restore
				// returns to where the camera was before any shaking.
				if (shaking) {
						StopCoroutine (shakeTimer);
				} else {
						savedShakePos = tr.position;
				}
				shakeTimer = ShakeTimer (duration);
				StartCoroutine (shakeTimer);
		}

		private IEnumerator ShakeTimer (float duration)
		{

				shaking = true;
				yield return new WaitForSeconds (duration);
				shaking = false;
				tr.position = new Vector3 (savedShakePos.x, savedShakePos.y, tr.position.z);
		}

		public void SetCam (Vector3 centerPos)
		{
				// Setting both the position and the target stops SmoothDamp from gliding over from
				// the old spot.
				centerPos.z = tr.position.z;
				tr.position = centerPos;
				targetPos = centerPos;
		}
}
