/*
 * A debris piece that flies off at a random speed and deactivates when it passes the camera, which
 * frees it for Crate's pool.
 */
using UnityEngine;

public class Debri : MonoBehaviour
{
    public SpriteRenderer sr;
    public CircleCollider2D col;
    public Rigidbody2D rb;
    public DisableOnPassCamera camPassComp;

    public float defMoveSpeed = 4;

    public void init(Sprite _sprite, Vector3 _pos, Vector3 _dir)
    {
        sr.sprite = _sprite;
        transform.position = _pos;

        // Only the direction of _dir is used; speed is defMoveSpeed times 0.5 to 1.5, so 2 to 6
        // units per second with the default.
        rb.velocity = _dir.normalized * defMoveSpeed * (Random.value + 0.5f);

        camPassComp.passedEvent += OnCamPassed;
    }
    private void OnCamPassed()
    {
        camPassComp.passedEvent -= OnCamPassed;

        gameObject.SetActive(false);
    }
}
