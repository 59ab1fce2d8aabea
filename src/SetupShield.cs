/*
 * One second after start, builds a unit quad, scales it to Cam.width wide and twice Cam.height
 * tall, and places it on the chosen side of the camera. For the right side, this object is
 * mirrored horizontally.
 */
using UnityEngine;
using System.Collections;

public class SetupShield : MonoBehaviour
{
    public CreateQuad myQuadCreator;
    public bool rightSide = true;

    void Start()
    {
        StartCoroutine(setupWithDelay());
    }

    IEnumerator setupWithDelay()
    {
        yield return new WaitForSeconds(1f);
        myQuadCreator.setSize(new Vector3(1f, 1f));
        myQuadCreator.create();

        float quadHorzSideLength = Cam.inst.width;
        float quadVertSideLength = Cam.inst.height * 2f;
        myQuadCreator.transform.localScale = new Vector3(quadHorzSideLength, quadVertSideLength, 1f);
        transform.localScale = new Vector3(rightSide ? -1f : 1f, 1f, 1f);
        // For rightSide with camera x 0 and width 5, x = 0 + 5 - 5/2 = 2.5, so the quad spans 0 to
        // 5. The left side mirrors this to -2.5.
        myQuadCreator.transform.position = new Vector3(Cam.inst.transform.position.x + Cam.inst.width * ((rightSide ? 1f : -1f)) + (quadHorzSideLength * (rightSide ? -1f : 1f)) / 2f, 0f, myQuadCreator.transform.position.z);
    }
}
