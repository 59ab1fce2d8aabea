/*
 * A one-shot explosion that, when told to, damages every Damagable inside a randomised radius. It
 * then animates shader range, clipping and scale from curves over its lifetime and destroys
 * itself. Each frame, Update also cycles the colour channel weights.
 */
using UnityEngine;
using System.Collections;
public class Explosion : MonoBehaviour
{
    public AnimationCurve sizeCurve, rangeCurve, clipCurve;
    public float defExplosionRadius = 1;
    public float defloopduration = 2;
    public float dur
    {
        get
        {
            return loopduration;
        }
    }
    
    public MeshRenderer mr;

    private float loopduration = 1;
    private float lifetime;

    float explosionRadius = 1f;
    private void Awake()
    {
        mr = GetComponent<MeshRenderer>();
    }

    public bool init(Vector3 pos, LayerMask collisionMask, bool hitStuff)
    {
        transform.position = pos;

        // Duration varies by up to 5% either way, so the default 2 becomes 1.9 to 2.1 seconds.
        loopduration = defloopduration + defloopduration * (Random.value - 0.5f) * 0.1f;
        // Radius varies by up to 19% either way, so the default 1 becomes 0.81 to 1.19.
        explosionRadius = defExplosionRadius + defExplosionRadius * (Random.value - 0.5f) * 0.38f;
        bool hitChar = false;
        if (hitStuff)
        {
            Collider2D[] cols = Physics2D.OverlapCircleAll(pos, explosionRadius, collisionMask);

            foreach (var col in cols)
            {
                Damagable dmg = col.GetComponent<Damagable>();
                if (dmg)
                {
                    Character ch = dmg.GetComponent<Character>();

                    // The return value reports whether any Character was caught, not whether
                    // anything was hit.
                    if (ch != null) { hitChar = true;}
                      
                    // 999 damage is meant to destroy anything caught in the blast.
                    dmg.Damage(999);
                }
            }
        }    
        StartCoroutine(Life());

        return hitChar;
    }
    IEnumerator Life()
    {
        float t = 0;
        while (t < loopduration)
        {
            // Lifetime runs from 0 to 1 over loopduration, and each curve is sampled at that
            // point.
            lifetime = Mathf.Clamp01(t / loopduration);

            float rangeValue = rangeCurve.Evaluate(lifetime);
            mr.material.SetVector("_Range", new Vector4(0, rangeValue, 0, 0));

            float clipValue = clipCurve.Evaluate(lifetime);
            mr.material.SetFloat("_ClipRange", clipValue);

            float sizeValue = sizeCurve.Evaluate(lifetime);

            transform.localScale = Vector3.one * sizeValue * explosionRadius;

            t += Time.deltaTime;
            yield return null;
        }

        // One more frame passes before the object is destroyed.
        yield return null;

        Destroy(gameObject);
    }
    private void Update()
    {
        // The three channels are the same sine wave shifted by a third of a period each, ranging
        // from -0.25 to 0.75. Their sum is always 0.75, so the scale is 4/3. At time 0, r, g and b
        // are about 0.33, 0.91 and -0.24.
        float r = Mathf.Sin(Time.time / loopduration * Mathf.PI * 2) * 0.5f + 0.25f;
        float g = Mathf.Sin((Time.time / loopduration + 1.0F / 3.0F) * 2f * Mathf.PI) * 0.5f + 0.25f;
        float b = Mathf.Sin((Time.time / loopduration + 2.0F / 3.0F) * 2f * Mathf.PI) * 0.5f + 0.25f;

        float sum = 1 / (r + g + b);

        r = r * sum;
        g = g * sum;
        b = b * sum;

        mr.material.SetVector("_ChannelFactor",new Vector4(r,g,b,0));
    }
}
