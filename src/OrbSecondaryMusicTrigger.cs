/*
 * Fades a secondary ambience channel in or cuts it through AmbienceController commands.
 * FadeInSecondaryMusic starts from 0 and Update raises the volume each frame until it reaches
 * maxDecibel; StopSecondaryMusic clears the fade and sends 0.
 */
using System;
using UnityEngine;

[Serializable]
public class OrbSecondaryMusicTrigger : MonoBehaviour
{
    public AmbienceControllerIndex controller;
    public float fadeInSpeed;
    public float maxDecibel;
    private bool fadeIn;
    private float currentVolume;

    public OrbSecondaryMusicTrigger()
    {
        this.maxDecibel = 96f;
    }

    public void Reset()
    {
        this.fadeIn = false;
        this.currentVolume = 0;
    }

    public void FadeInSecondaryMusic()
    {

        this.currentVolume = 0;
        SetVolume(0);
        this.fadeIn = true;
    }

    public void StopSecondaryMusic()
    {
        Reset();
        SetVolume(0);
    }

    public void SetVolume(float vol)
    {
        AmbienceVolumeCommand vc = new AmbienceVolumeCommand();
        vc.controllerIndex = this.controller;
        vc.value = vol;
        vc.channel = default(AmbiencePriority);
        AmbienceController.Command(vc);
    }

    public void Update()
    {

        if (this.fadeIn == true)
        {
            // Rises by fadeInSpeed × 96 per second, e.g. 0.5 gives 48 per second and about 2 s to
            // reach 96; the last value sent can be above maxDecibel.
            this.currentVolume += Time.deltaTime * this.fadeInSpeed * 96f;
            SetVolume(this.currentVolume);

            if (currentVolume >= this.maxDecibel)
            {
                this.fadeIn = false;
            }
        }
    }
}
