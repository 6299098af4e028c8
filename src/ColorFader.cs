/*
 * Fades a renderer's colour, or its "_TintColor" in tint mode, from a start colour towards a
 * target colour. Fade arms the fade, Update advances it each frame, and Reset restores the colour
 * read in Awake. The fade always starts from the original colour, not the current one. In
 * transparencyOnly mode it starts from the target's RGB at zero alpha.
 */
using System;
using UnityEngine;

[Serializable]
public class ColorFader : MonoBehaviour
{
    public float fadeSpeed;

    public bool skinnedMeshRenderer;

    public bool tintColorMode;

    public bool transparencyOnly;

    private Material mat;

    private bool fading;

    private Color originalColor;

    private Color targetColor;

    private Color fromColor;

    private float colorFadeCounter;

    public ColorFader()
    {
        fadeSpeed = 3f;
    }

    public void Awake()
    {
        // Renderer.material returns this renderer's own material instance, so the fade affects
        // only this object.
        if (skinnedMeshRenderer) mat = GetComponent<SkinnedMeshRenderer>().material; else mat = GetComponent<Renderer>().material;
        if (tintColorMode) originalColor = mat.GetColor("_TintColor"); else originalColor = mat.color;
    }

    public void SetColor(Color col)
    {
        if (tintColorMode) mat.SetColor("_TintColor", col); else mat.color = col;
    }

    public void Fade(Color col)
    {
        if (transparencyOnly) fromColor = new Color(col.r, col.g, col.b, 0f); else fromColor = originalColor;
        targetColor = col;
        fading = true;
    }

    public void Reset()
    {
        colorFadeCounter = 0f;
        fading = false;
        if (mat) if (tintColorMode) mat.SetColor("_TintColor", originalColor); else mat.color = originalColor;
    }

    public void Update()
    {
        if (fading)
        {
            // Color.Lerp clamps t to 0..1. With fadeSpeed 3 the colour reaches the target after
            // about a third of a second, the comparison below then matches, and the fade stops.
            colorFadeCounter = colorFadeCounter + Time.deltaTime * fadeSpeed;
            Color a = Color.Lerp(fromColor, targetColor, colorFadeCounter);
            if (tintColorMode) mat.SetColor("_TintColor", a); else mat.color = a;
            if (a == targetColor)
            {
                fading = false;
                colorFadeCounter = 0f;
            }
        }
    }
}
