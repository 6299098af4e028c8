/*
 * Flashes lightning bolts drawn with LineRenderers. While no bolt is active and random mode is on,
 * Update enables one random bolt at full white once more than nextStrike seconds have passed since
 * the last strike. While bolts are active, Update fades both end colours of each bolt by 0.5 alpha
 * per second and scrolls its texture left. It disables them all once the first colour's alpha
 * drops below 0.1, about 1.8 seconds after a full-white start. FireAllLightning lights every bolt
 * at once unless a strike is already fading. activeBolts, activeColors and activeMaterials are
 * matched by index.
 */
using System;
using UnityEngine;

[Serializable]
public class OLDLightningController : MonoBehaviour
{
    public LineRenderer[] lightningBolts;

    protected LineRenderer[] activeBolts;

    protected bool hasActiveBolts;

    /// <summary>
    /// Holds two entries per bolt: the start colour at 2i and the end colour at 2i + 1.
    /// </summary>
    protected Color[] activeColors;

    protected Material[] activeMaterials;

    protected bool randomActive;

    protected System.Random rand;

    protected float lastStrike;

    protected float nextStrike;

    public OLDLightningController()
    {
        rand = new System.Random();
    }

    public void Awake()
    {
        // The first random strike comes 7 seconds after Awake; later gaps are re-rolled after each
        // strike.
        nextStrike = 7f;
        hasActiveBolts = false;
        randomActive = true;
        lastStrike = Time.time;
    }

    public void Update()
    {
        int colorIndex;
        if (hasActiveBolts)
        {
            // lastStrike keeps moving while bolts fade, so the gap to the next random strike
            // counts from the end of the fade.
            lastStrike = Time.time;
            colorIndex = 0;
            {
                LineRenderer[] bolts = activeBolts;
                int boltIndex = 0;
                for (int boltCount = bolts.Length; boltIndex < boltCount; boltIndex++)
                {
                    activeColors[colorIndex] = activeColors[colorIndex] - new Color(0f, 0f, 0f, 0.5f * Time.deltaTime);
                    activeColors[colorIndex + 1] = activeColors[colorIndex + 1] - new Color(0f, 0f, 0f, 0.5f * Time.deltaTime);
                    bolts[boltIndex].SetColors(activeColors[colorIndex], activeColors[colorIndex + 1]);
                    // colorIndex / 2 maps back to the bolt index; for example, colorIndex 4
                    // selects material 2.
                    activeMaterials[colorIndex / 2].mainTextureOffset = activeMaterials[colorIndex / 2].mainTextureOffset + new Vector2(-(1f * Time.deltaTime), 0f);
                    colorIndex += 2;
                }
            }
            // Only the first bolt's start colour is tested. Every active bolt fades at the same
            // rate from the same full-white start, so they all finish together.
            if (!(activeColors[0].a >= 0.1))
            {
                hasActiveBolts = false;
                {
                    LineRenderer[] bolts = activeBolts;
                    int boltIndex = 0;
                    for (int boltCount = bolts.Length; boltIndex < boltCount; boltIndex++) bolts[boltIndex].enabled = false;
                }
            }
        }
        else if (randomActive && !(Time.time - lastStrike <= nextStrike))
        {
            // Next(4, 10) gives a whole number from 4 to 9 seconds until the next random strike.
            nextStrike = rand.Next(4, 10);
            hasActiveBolts = true;
            activeBolts = new LineRenderer[1];
            activeBolts[0] = lightningBolts[rand.Next(0, lightningBolts.Length)];
            activeBolts[0].enabled = true;
            activeMaterials = new Material[1];
            // Renderer.material gives this bolt its own material instance, so scrolling its offset
            // leaves other bolts unaffected.
            activeMaterials[0] = activeBolts[0].material;
            activeMaterials[0].mainTextureOffset = new Vector2(0f, 0f);
            activeColors = new Color[2];
            activeColors[0] = new Color(1f, 1f, 1f, 1f);
            activeColors[1] = new Color(1f, 1f, 1f, 1f);
        }
    }

    public void FireAllLightning()
    {
        Color[] colors;
        int colorCount;
        LineRenderer[] bolts;
        int boltIndex;
        int boltCount;
        // Ignored while any strike is fading, so a random bolt in progress is not replaced.
        if (!hasActiveBolts)
        {
            hasActiveBolts = true;
            // activeBolts refers to the same array as lightningBolts rather than a copy.
            activeBolts = lightningBolts;
            activeColors = new Color[activeBolts.Length * 2];
            activeMaterials = new Material[activeBolts.Length];
            {
                colors = activeColors;
                int colorIndex = 0;
                for (colorCount = colors.Length; colorIndex < colorCount; colorIndex++)
                {
                    colors[colorIndex] = new Color(1f, 1f, 1f, 1f);
                }
            }
            {
                int materialIndex = 0;
                bolts = activeBolts;
                boltIndex = 0;
                for (boltCount = bolts.Length; boltIndex < boltCount; boltIndex++)
                {
                    activeMaterials[materialIndex] = bolts[boltIndex].material;
                    activeMaterials[materialIndex].mainTextureOffset = new Vector2(0f, 0f);
                    bolts[boltIndex].enabled = true;
                    // Both ends start at full white, and Update then fades them.
                    bolts[boltIndex].SetColors(activeColors[0], activeColors[0]);
                    materialIndex += 1;
                }
            }
        }
    }

    public void RandomLightning()
    {
        randomActive = true;
    }
}
