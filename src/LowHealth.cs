/*
 * Drives a low-health shader effect through the material float _DamagedAmount. damage restarts a
 * pulse coroutine that first ramps the value to 1 over 0.3 s, then oscillates it each frame until
 * damaged is cleared. heal clears the flag, stops both coroutines and ramps the value back to 0
 * over 0.4 s. updateShaderVals writes the material and also records the value, so each ramp starts
 * from wherever the last one stopped.
 */
using UnityEngine;
using System.Collections;

public class LowHealth : MonoBehaviour
{
    public MeshRenderer myRend;

    private float fullDamagedAmount = 1f;

    private float noneDamagedAmount = 0;

    private IEnumerator damageTransition;
    private float targTransitDamagedAmount;

    private float currTransitDamagedAmount;

    IEnumerator pulseProcess;
    public bool damaged = false;


    void Start()
    {
        reset();
    }

    public void reset()
    {
        updateShaderVals(noneDamagedAmount);
        damaged = false;
    }

    void updateShaderVals(float damagedAmount)
    {
        myRend.material.SetFloat("_DamagedAmount", damagedAmount);
        currTransitDamagedAmount = damagedAmount;
    }

    public void damage()
    {
        // Restarting the pulse keeps only one pulse coroutine alive, even when damage is called
        // repeatedly.
        if (pulseProcess != null)
            StopCoroutine(pulseProcess);
        pulseProcess = pulse();
        SoundManager.inst.PlayClip(SoundManager.inst.damageSound);
        StartCoroutine(pulseProcess);
    }

    private IEnumerator pulse()
    {
        damaged = true;

        if (damageTransition != null)
        {
            StopCoroutine(damageTransition);
        }
        targTransitDamagedAmount = fullDamagedAmount;
        damageTransition = transition(.3f);
        // Waits for the ramp to finish before pulsing. Any running ramp, such as a heal, is
        // stopped first so the two do not write the value in turn.
        yield return StartCoroutine(damageTransition);

        while (damaged)
        {
            // A sine with a 4 s period. sin in [-1,1] plus 0.8 gives [-0.2,1.8], and times 0.8
            // gives [-0.16,1.44]. The clamp to [0,1] keeps the value at 1 whenever sin is above
            // about 0.45 and at 0 whenever it is below -0.8.
            currTransitDamagedAmount = Mathf.Sin(Mathf.PI * Time.time / 2f) + .8f;
            currTransitDamagedAmount *= .8f;
            currTransitDamagedAmount = Mathf.Clamp(currTransitDamagedAmount, noneDamagedAmount, fullDamagedAmount);
            updateShaderVals(currTransitDamagedAmount);
            yield return null;
        }

        reset();

        pulseProcess = null;
    }

    public void heal()
    {
        damaged = false;
        if (pulseProcess != null)
            StopCoroutine(pulseProcess);
        if (damageTransition != null)
        {
            StopCoroutine(damageTransition);
        }
        targTransitDamagedAmount = noneDamagedAmount;
        damageTransition = transition(.4f);
        StartCoroutine(damageTransition);
    }

    IEnumerator transition(float duration)
    {
        float t = 0f;
        float initTransitDamagedAmount = currTransitDamagedAmount;

        updateShaderVals(initTransitDamagedAmount);

        while (t < duration)
        {
            float tt = Mathf.Clamp01(t / duration);

            currTransitDamagedAmount = initTransitDamagedAmount + (targTransitDamagedAmount - initTransitDamagedAmount) * tt;
            updateShaderVals(currTransitDamagedAmount);

            t += Time.deltaTime;
            yield return null;
        }
        // After a heal ramp, reset pins the value at exactly 0. After the damage ramp, damaged is
        // still true, so the value is left at 1.
        if (!damaged)
        {
            reset ();
        }
        damageTransition = null;
    }

}
