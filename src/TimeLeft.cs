/*
 * Shows a reload bar that follows the character tagged refCharTag. FixedUpdate looks that
 * character up by tag until it is found, then slides the marker along the bar by its reload
 * percentage. When the ratio is zero or below, the sprite and slider are hidden. Update springs
 * the bar above the character, or to a spot below the camera when hiding or when no character is
 * tracked. When the match finishes, the reference is dropped and FixedUpdate stops updating.
 */
using UnityEngine;

public class TimeLeft : MonoBehaviour
{
    public string refCharTag = "PLXX";

    public Transform slider;
    public SpriteRenderer sprRend;

    Shoot refChar;
    bool printedJoinText;
    bool matchFinished;
    Vector3 size;
    Vector3 posVel;
    bool showing;
    bool invisible;
    void Start()
    {
        size = sprRend.bounds.extents;
        matchFinished = false;
        show();

        Match.inst.finishedMatchEvent += onFinishedMatch;
    }

    void show()
    {
        showing = true;
        invisible = false;
    }
    void hide()
    {
        showing = false;
    }

    void onFinishedMatch()
    {
        matchFinished = true;
        refChar = null;
    }

    void Update()
    {
        if (invisible)
            transform.position = hidePos();
        if (!showing && !invisible)
        {
            // Once the bar settles within 0.1 of the hidden spot, it is pinned there each frame
            // instead of springing.
            if ((transform.position - hidePos()).magnitude < 0.1f)
                invisible = true;
        }
        Vector3 _posTmp = transform.position;
        SpringAnim.springVector3(ref _posTmp, ref posVel, showing ? showPos() : hidePos(), 1f, Mathf.PI * 10f, Time.deltaTime);
        transform.position = _posTmp;

    }
    void FixedUpdate()
    {
        if (matchFinished) return;

        // Searches by tag every physics step until a tagged object with Shoot is found.
        if (refChar == null)
        {
            GameObject _refCharGO = GameObject.FindGameObjectWithTag(refCharTag);

            if (_refCharGO != null)
                refChar = _refCharGO.GetComponent<Shoot>();
        }
        else
        {
            printedJoinText = false;

            float _ratio = (refChar.getTimeReloadPercentage());

            // A ratio of zero or below hides both the bar sprite and the slider. They are
            // re-enabled together as soon as the ratio turns positive.
            if (_ratio < 0f || _ratio.Equals(0f))
            {
                sprRend.enabled = false;
                slider.gameObject.SetActive(false);
            }
            else
            {
                if (!slider.gameObject.activeInHierarchy)
                {
                    sprRend.enabled = true;
                    slider.gameObject.SetActive(true);
                }

                Vector3 _sliderDiff = getShortReloadPos() - getLongReloadPos();

                // Ratio 0 maps to the left edge and 1 to the right. With extents x 0.5 and the bar
                // at x 2, ratio 0.25 gives 1.5 + 1 * 0.25 = 1.75.
                slider.position = getLongReloadPos() + _sliderDiff * _ratio;
            }
        }
    }

    Vector3 showPos()
    {
        if (refChar == null)
            return hidePos();
        Vector3 _posHere = refChar.transform.position + Vector3.up * refChar.getSize().y * 2.5f;
        _posHere.z = transform.position.z;
        return _posHere;
    }
    Vector3 hidePos()
    {
        // Sits below the bottom of the view by twice the extents, toward whichever side the bar
        // already occupies, inset by its half-width.
        Vector3 _posHere = Cam.inst.tr.position - Vector3.up * (Cam.inst.height + size.y * 2f) + Vector3.right * Mathf.Sign(transform.position.x) * (Cam.inst.width - size.x);
        _posHere.z = transform.position.z;
        return _posHere;
    }

    Vector3 getLongReloadPos()
    {
        return transform.position - Vector3.right * size.x;
    }
    Vector3 getShortReloadPos()
    {
        return transform.position + Vector3.right * size.x;
    }
    void OnDrawGizmos()
    {
        Debug.DrawLine(getLongReloadPos(), getShortReloadPos(), Color.red);
    }
}
