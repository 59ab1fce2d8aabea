/*
 * Animates a shield shader between an intact and a damaged look by lerping three material floats
 * together: _DamagedAmount, _LineVal and _TintAmount. damage ramps them to the full values in 0.15
 * s and starts a looping beep source. heal ramps them back to rest in 0.4 s and stops the beep.
 * Each call stops the previous transition coroutine, and the new one starts from the last values
 * written, which updateShaderVals records.
 */
using UnityEngine;
using System.Collections;

public class ShieldVisual : MonoBehaviour
{
    public MeshRenderer myRend;

    private float fullDamagedAmount = .042f;

    private float noneDamagedAmount = 0;

    private float noneLineVal = 1;
    private float fullLineVal = .623f;

    private float noneTintAmount = 0f;
    private float fullTintAmount = 1f;

    public AudioClip damagedClip, beepClip, healedClip;
    public AudioSource beepSource;

    private IEnumerator damageTransition;
    private float targTransitDamagedAmount;
    private float targTransitLineVal;
    private float targTransitTintAmount;

    private float currTransitDamagedAmount;
    private float currTransitLineVal;
    private float currTransitTintAmount;

    public bool damaged = false;


    void Start()
    {
        reset();
    }

    public void reset()
    {
        updateShaderVals(noneDamagedAmount, noneLineVal, noneTintAmount);
        beepSource.Stop();
        damaged = false;
    }

    /// <summary>
    /// Recording the current values here is what lets an interrupted ramp resume from the on-screen
    /// state instead of jumping.
    /// </summary>
    void updateShaderVals(float damagedAmount, float lineVal, float tintAmount)
    {
        currTransitDamagedAmount = damagedAmount;
        currTransitLineVal = lineVal;
        currTransitTintAmount = tintAmount;

        myRend.material.SetFloat("_DamagedAmount", damagedAmount);
        myRend.material.SetFloat("_LineVal", lineVal);
        myRend.material.SetFloat("_TintAmount", tintAmount);
    }

    public void damage()
    {
        damaged = true;

        if (damageTransition != null)
        {
            StopCoroutine(damageTransition);
        }
        targTransitDamagedAmount = fullDamagedAmount;
        targTransitLineVal = fullLineVal;
        targTransitTintAmount = fullTintAmount;
        damageTransition = transition(.15f);
        StartCoroutine(damageTransition);
        SoundManager.inst.PlayClip(damagedClip);
        // The beep source is played directly rather than through PlayClip, so the sound setting is
        // checked here.
        if (SoundManager.inst.activated)
            beepSource.Play();
    }

    public void heal()
    {
        damaged = false;
        if (damageTransition != null)
        {
            StopCoroutine(damageTransition);
        }
        targTransitDamagedAmount = noneDamagedAmount;
        targTransitLineVal = noneLineVal;
        targTransitTintAmount = noneTintAmount;
        damageTransition = transition(.4f);
        StartCoroutine(damageTransition);

        SoundManager.inst.PlayClip(healedClip);
        beepSource.Stop();
    }

    IEnumerator transition(float duration)
    {
        float t = 0f;
        float initTransitDamagedAmount = currTransitDamagedAmount;
        float initTransitLineVal = currTransitLineVal;
        float initTransitTintAmount = currTransitTintAmount;

        updateShaderVals(initTransitDamagedAmount, initTransitLineVal, initTransitTintAmount);

        while (t < duration)
        {
            float tt = Mathf.Clamp01(t / duration);

            // Linear interpolation. Healing from _DamagedAmount 0.042, at t 0.2 of 0.4 s, tt is
            // 0.5, which gives 0.021.
            currTransitDamagedAmount = initTransitDamagedAmount + (targTransitDamagedAmount - initTransitDamagedAmount) * tt;
            currTransitLineVal = initTransitLineVal + (targTransitLineVal - initTransitLineVal) * tt;
            currTransitTintAmount = initTransitTintAmount + (targTransitTintAmount - initTransitTintAmount) * tt;

            updateShaderVals(currTransitDamagedAmount, currTransitLineVal, currTransitTintAmount);

            t += Time.deltaTime;
            yield return null;
        }
        // When a heal ramp completes, reset snaps to the exact rest values and stops the beep.
        // After a damage ramp, damaged is true, so the full values stay in place.
        if (!damaged)
        {
            reset ();
        }
        damageTransition = null;
    }

}
