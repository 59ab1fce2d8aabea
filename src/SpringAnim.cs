/*
 * Advances a damped spring one implicit-Euler step of length h toward targ, using Cramer's rule.
 * For example, val 0, vel 0, targ 1, zeta 1, omega 10 and h 0.1 give f 3, hhoo 1, val 0.25 and vel
 * 2.5.
 */
using UnityEngine;

public class SpringAnim : MonoBehaviour
{
	public static void springFloat( ref float val, ref float vel, float targ, float zeta, float omega, float h )
	{
		float f = 1.0f + 2.0f * h * zeta * omega;
		float oo = omega * omega;
		float hoo = h * oo;
		float hhoo = h * hoo;
		float detInv = 1.0f / (f + hhoo);
		float detX = f * val + h * vel + hhoo * targ;
		float detV = vel + hoo * (targ - val);
		val = detX * detInv;
		vel = detV * detInv;
	}

	/// <summary>
	/// Uses the same step as springFloat, applied to all three axes at once.
	/// </summary>
	public static void springVector3( ref Vector3 val, ref Vector3 vel, Vector3 targ, float zeta, float omega, float h )
	{
		float f = 1.0f + 2.0f * h * zeta * omega;
		float oo = omega * omega;
		float hoo = h * oo;
		float hhoo = h * hoo;
		float detInv = 1.0f / (f + hhoo);
		Vector3 detX = f * val + h * vel + hhoo * targ;
		Vector3 detV = vel + hoo * (targ - val);
		val = detX * detInv;
		vel = detV * detInv;
	}
}
