/*
 * Fires a horizontal beam a set number of times and plays a start animation on every emitter
 * before each shot. FireBeam plays the first start animation and launches BeamLoop, which switches
 * the beam object on and off and replays the animation between shots. When all repetitions are
 * done, EmittersTurnOff reports to the crown and hides the emitters.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BeamEmitter : MonoBehaviour
{
    public exSpriteAnimation[] emitters;
    public GameObject beam;
    public float beamLiveTime;
    public float timeBetweenBeams;
    public int repeatTimes;
    public Crown crown;
    private float lengthOfEmStrAnim;
    private KingSounds localSoundConfig;
    private AudioSourcePool audioSources;

    public BeamEmitter()
    {
        this.beamLiveTime = 1;
        this.timeBetweenBeams = 2;
        this.repeatTimes = 3;
    }

    public void Awake()
    {
        this.audioSources = this.GetComponent<AudioSourcePool>();
        this.localSoundConfig = SoundConfig.config.king;
        // Every wait before a beam uses only the first emitter's beamStart length, so emitters
        // needs at least one entry.
        this.lengthOfEmStrAnim = this.emitters[0].GetAnimation("beamStart").length;
    }

    public void FireBeam()
    {
        this.PlayEmitterStart();
        this.StartCoroutine(this.BeamLoop());
    }

    /// <summary>
    /// Each pass waits for the start animation, shows the beam for beamLiveTime and hides it.
    /// Except after the last pass, it then waits timeBetweenBeams minus the animation length before
    /// replaying the animation. That wait plus the next animation wait makes the off gap exactly
    /// timeBetweenBeams, so the defaults 1, 2 and 3 give three one-second beams with two-second
    /// gaps.
    /// </summary>
    public IEnumerator BeamLoop()
    {
        // The loop bound is read once at the start, while the last-pass check reads the field on
        // every pass.
        for (int i = 0, repeatTimes = this.repeatTimes; i < repeatTimes; i++)
        {
            yield return new WaitForSeconds(this.lengthOfEmStrAnim);
            this.beam.SetActive(true);
            yield return new WaitForSeconds(this.beamLiveTime);
            this.beam.SetActive(false);
            if (i < this.repeatTimes - 1)
            {
                yield return new WaitForSeconds(this.timeBetweenBeams - this.lengthOfEmStrAnim);
                this.PlayEmitterStart();
            }
        }
        this.EmittersTurnOff();
    }

    public void PlayEmitterStart()
    {
        exSpriteAnimation[] emitters = this.emitters;
        for (int i = 0, emittersLen = emitters.Length; i < emittersLen; i += 1)
        {
            exSprite emitterSprite = emitters[i].GetComponent<exSprite>();
            emitterSprite.renderCamera = Camera.main;
            emitters[i].Play("beamStart");
        }
    }
    
    /// <summary>
    /// With a repeatTimes of zero this runs inside FireBeam itself, because the coroutine runs
    /// synchronously until its first yield and that loop never yields.
    /// </summary>
    public void EmittersTurnOff()
    {
        this.crown.HorizontalBeamDone();
        exSpriteAnimation[] emitters = this.emitters;
        for (int i = 0, emittersLen = emitters.Length; i < emittersLen; i += 1)
        {
            emitters[i].gameObject.SetActive(false);
        }
    }
}
