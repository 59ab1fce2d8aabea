/*
 * Pushes the scroll direction and speed into the material's _ScrollDir and _ScrollSpeed once, at
 * start.
 */
using UnityEngine;

public class TextureScrollCtrl : MonoBehaviour
{
    public Renderer rend;
    public Vector2 scrollDir = Vector2.one;
    public float scrollSpeed = 1f;

    void Start()
    {
        rend.material.SetVector("_ScrollDir", scrollDir);
        rend.material.SetFloat("_ScrollSpeed", scrollSpeed);
    }
}
