/*
 * Sets an attached AudioSource's pitch and volume every frame from how fast the rigidbody moves.
 * Depending on the mode, the speed is either its spin about the z axis or its speed in the x-y
 * plane. The pitch curve's output divides into 1 to give the pitch. The volume curve's output is
 * read as decibels and turned into linear gain.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
public class RollerAudioSourceFilter : MonoBehaviour
{
    #region Variables

    public AnimationCurve pitchFilter;
    public AnimationCurve volumeFilter;
    public RollerAudioSourceFilterMode input;

    public Rigidbody customRigidbody;

    private Rigidbody localRigidbody;
    private AudioSource _localAudio;

    /// <summary>
    /// Looks up the built-in audio component on first use and caches it. A missing or destroyed
    /// cached source is looked up again on the next get.
    /// </summary>
    public AudioSource localAudio
    {
        get
        {
            if (!_localAudio)
                _localAudio = audio;
            return _localAudio;
        }
    }

    #endregion Variables

    #region Main

    // Use this for initialization
    public void Awake()
    {
        localRigidbody = (!customRigidbody) ? rigidbody : customRigidbody;
    }

    // Update is called once per frame
    public void Update()
    {
        if (localAudio)
        {
            if (input == RollerAudioSourceFilterMode.Rotation)
            {
                var sum = Mathf.Abs(rigidbody.angularVelocity.z);
                // The curve output acts as a divisor, so an output of 2 halves the pitch.
                localAudio.pitch = (float)(1 / pitchFilter.Evaluate(sum));
                localAudio.volume = (float)SoundTool.DecibelToLinear(volumeFilter.Evaluate(sum));
            }
            else
            {
                var sum = Mathf.Sqrt((float)System.Math.Pow(rigidbody.velocity.x, 2) + (float)System.Math.Pow(rigidbody.velocity.y, 2));
                localAudio.pitch = (float)(1 / pitchFilter.Evaluate(sum));
                localAudio.volume = (float)SoundTool.DecibelToLinear(volumeFilter.Evaluate(sum));
            }
        }
    }

    #endregion Main
}
