/*
 * Measures the audio passing through this object's filter chain, on its AudioSource or otherwise
 * its AudioListener. It tracks the loudest sample seen and the RMS level of each completed batch,
 * both in decibels. OnAudioFilterRead runs on the audio thread and copies samples into a fixed
 * buffer. When the buffer fills, RMS measures all of it and filling restarts at index 0.
 */
using UnityEngine;

[System.Serializable]
public class SoundMeterInfo : MonoBehaviour
{
    /// <summary>
    /// Stored in decibels and only ever raised, so it holds the loudest sample since Awake.
    /// </summary>
    [HideInInspector]
    public float highestPeak;
    [HideInInspector]
    public float rms;
    private int lengthOfSamples;
    private float[] sampleBatch;
    private bool soundOnline = false;
    private bool hasIgnoredFirstSample = false;

    public void Awake()
    {
        AudioListener lastListen = GetComponent<AudioListener>();
        if (audio && audio.enabled)
        {
            // Re-enable so that the AudioFilterRead does its own thing
            audio.enabled = false;
            audio.enabled = true;
        }
        else if (lastListen)
        {
            // Re-enable so that the AudioFilterRead does its own thing
            lastListen.enabled = false;
            lastListen.enabled = true;
        }
        sampleBatch = new float[14400];
        // soundOnline is set after the buffer is allocated, so the filter callback ignores data
        // until the buffer exists.
        soundOnline = true;
        highestPeak = 0;
    }

    public void OnAudioFilterRead(float[] _data, int _channels)
    {
        if (soundOnline)
        {
            int added = 0;
            float peak;
            int index = 0;
            float[] data = _data;
            int dataLength = data.Length;
            while (index < dataLength)
            {
                // The flush happens before the write, so a full buffer is measured only when the
                // next sample arrives and is then overwritten from the start.
                if ((lengthOfSamples + added) >= sampleBatch.Length)
                {
                    RMS(sampleBatch);
                    added = 0;
                    lengthOfSamples = 0;
                }
                if (hasIgnoredFirstSample)
                    sampleBatch[lengthOfSamples + added] = _data[index];
                else
                {
                    // The very first sample in the component's life is stored as zero instead of
                    // its value.
                    sampleBatch[lengthOfSamples + added] = 0;
                    hasIgnoredFirstSample = true;
                }
                added++;
                // The stored peak is in decibels, so it is converted back to linear before
                // comparing it with the raw amplitude.
                if (Mathf.Abs(_data[index]) > SoundTool.DecibelToLinear(highestPeak))
                {
                    peak = Mathf.Abs(_data[index]);
                    highestPeak = SoundTool.LinearToDecibel(peak);
                }
                index++;
            }
            // added was reset at any flush, so lengthOfSamples ends as the count written since the
            // last flush.
            lengthOfSamples += added;
        }
    }

    public void RMS(float[] samples)
    {
        float sum = 0;
        int index = 0;
        float[] data = samples;
        int dataLength = data.Length;
        while (index < dataLength)
        {
            sum += samples[index] * samples[index];
            index++;
        }
        // Takes the mean of the squares over the whole batch, then its square root. Samples of 0.5
        // and -0.5 give 0.5 before the decibel conversion.
        sum /= samples.Length;
        rms = SoundTool.LinearToDecibel(Mathf.Sqrt(sum));
    }
}
