/*
 * Base class for timed ultra effects. init stores the owning character and starts process. When
 * delayTime exceeds 0.05 s, process shows a warning sign at the camera centre for that long. It
 * then runs the subclass's doUltra to completion and destroys this object.
 */
using UnityEngine;
using System.Collections;

public abstract class UltraEvent : MonoBehaviour
{
    protected Character owner;
    public string myName = "ultra thing";
    public float delayTime = 1f;
    public WarningSign warningSignInst;

    public void init(Character _owner)
    {
        owner = _owner;
        StartCoroutine(process());
    }
    IEnumerator process()
    {
        if (delayTime > .05f)
        {
            Vector3 pos = Cam.inst.transform.position;
            pos.z = transform.position.z;
            WarningSign ws = Instantiate(warningSignInst, pos, Quaternion.identity);
            ws.init(delayTime, myName);
            yield return new WaitForSeconds(delayTime);
        }
        yield return StartCoroutine(doUltra());

        Destroy(gameObject);
    }

    protected abstract IEnumerator doUltra();
}
