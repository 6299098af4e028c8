/*
 * Plays one configured sound, either as a single looping AudioSource or as a scheduled chain of
 * clips that alternates between two sources. Awake resolves the sound by reflection: register
 * names a public field of SoundConfig.config, soundName names a field on that value, and a
 * SoundConfig.play overload matching the value's type is looked up. If no overload is found,
 * playback is disabled. Start, OnEnable or OnPushButton start playback through the started flag,
 * which OnDisable clears.
 */
using System;
using System.Text;
using System.Reflection;
using System.Collections;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSourcePool))]
public class SoundLooper : MonoBehaviour, IPBListener
{
    private AudioSourcePool audioSourcePool;
    public string register;
    public string soundName;
    public bool waitsForPushButton;
    public bool newSoundsEveryLoop;
    public float randomDelay;
    public float fixedDelay;
    public bool playOnEnable;
    private float nextEventTime;
    private SoundGroupOne soundGroupOne;
    private SoundGroupMany soundGroupMany;
    private object registerValue;
    private FieldInfo soundFInfo;
    private MethodInfo playSoundMInfo;
    private SceneSounds sceneSounds;
    private bool started = false;
    private bool disabled = false;
    private int audioSourceIndex;
    private AudioSource[] audioSources;

    public void Awake()
    {
        audioSourcePool = GetComponent<AudioSourcePool>();
        // Two slots let newSoundsEveryLoop alternate sources, so a new clip is assigned without
        // replacing the clip on the source still playing. Otherwise only slot 0 is filled, and it
        // loops its own clip.
        audioSources = new AudioSource[2];
        audioSources[0] = audioSourcePool.GetUnshared();
        if (newSoundsEveryLoop)
            audioSources[1] = audioSourcePool.GetUnshared();
        audioSourceIndex = 0;
        if (!newSoundsEveryLoop)
            audioSources[audioSourceIndex].loop = true;
        object soundConfig = null;
        if (!String.IsNullOrEmpty(register))
        {
            var bFlags = BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance;
            // GetField returns null for an unknown name, so register must name a public instance
            // field declared on SoundConfig itself.
            var regField = typeof(SoundConfig).GetField(register, bFlags);

            registerValue = regField.GetValue(SoundConfig.config);
            if (registerValue != null)
            {
                // soundFInfo is kept so that PlaySound re-reads the field at play time instead of
                // using the value captured here.
                soundFInfo = registerValue.GetType().GetField(soundName, bFlags);
                soundConfig = soundFInfo.GetValue(registerValue);
            }

            if (soundConfig != null)
            {
                // The overload is chosen by the sound value's runtime type. A type with no
                // play(AudioSource, T, int, SceneSounds) method leaves playSoundMInfo null and
                // disables the looper below.
                playSoundMInfo = typeof(SoundConfig).GetMethod(
                    "play", new Type[] {
                        typeof(AudioSource),
                        soundConfig.GetType(),
                        typeof(int),
                        typeof(SceneSounds)
                    });

                // These are exact type checks, so a subclass of either group type finds a play
                // method but fills neither field, and PlaySoundLoop then logs its warning and
                // stops.
                if (soundConfig.GetType() == typeof(SoundGroupOne))
                    soundGroupOne = soundConfig as SoundGroupOne;
                else if (soundConfig.GetType() == typeof(SoundGroupMany))
                    soundGroupMany = soundConfig as SoundGroupMany;
            }

            if (playSoundMInfo == null)
            {
                Debug.Log(new StringBuilder("Sound is not available: '").Append(register).Append("/").Append(soundName).Append("'"), this);
                disabled = true;
            }
        }
        else
            Debug.LogWarning("PBSound does not have a register configured.", this);
    }

    public void OnEnable()
    {
        if (playOnEnable)
            Play();
    }

    public void OnDisable()
    {
        started = false;
    }

    public void Play()
    {
        // The started flag keeps repeated calls from stacking coroutines or restarting the sound.
        // Loopers that wait for the push button never start here, only from OnPushButton.
        if (!waitsForPushButton && !started)
        {
            started = true;
            if (newSoundsEveryLoop)
                StartCoroutine(PlaySoundLoop());
            else
                PlaySound();
        }
    }

    public void Start()
    {
        Play();
    }

    public void PlaySound()
    {
        // SceneSounds is fetched from the root object on the first play and reused afterwards.
        if (!sceneSounds)
            sceneSounds = transform.root.GetComponent<SceneSounds>();
        // Invokes the resolved play overload on SoundConfig.config with the current source, the
        // group value freshly read from the register, default priority and the scene's sound
        // holder.
        if (playSoundMInfo != null && !disabled)
            playSoundMInfo.Invoke(SoundConfig.config, new object[] {
				audioSources[audioSourceIndex], 
				soundFInfo.GetValue(registerValue), 
				SoundPriority.Default, 
				sceneSounds
			});
    }

    public void OnPushButton()
    {
        if (waitsForPushButton && !started)
        {
            started = true;
            if (newSoundsEveryLoop)
                StartCoroutine(PlaySoundLoop());
            else
                PlaySound();
        }
    }

    public IEnumerator PlaySoundLoop()
    {
        if (!sceneSounds)
            sceneSounds = transform.root.GetComponent<SceneSounds>();
        // Scheduling starts 0.2 s ahead on the DSP clock, and each pass adds the full duration, so
        // clips land back to back on that clock. The WaitForSeconds below only paces when the next
        // clip is queued.
        double nextEventTime = AudioSettings.dspTime + 0.2;
        while (true)
        {
            AudioClip nextClip;
            float pitch;
            float volume;
            float delay;

            if (soundGroupOne != null)
            {
                // Persistent clips come from the shared bank and the others from the scene. A
                // missing clip ends the coroutine for good, and started stays true.
                if (soundGroupOne.sound_ref.persistentInMemory)
                    nextClip = SoundConfig.getClipFromPersistentBank(soundGroupOne.sound_ref.clipLinkPathId);
                else
                    nextClip = SoundConfig.getClipFromScene(sceneSounds, soundGroupOne.sound_ref.clipLinkPathId);
                if (!nextClip)
                    break;
                pitch = SoundConfig.pitchRandom(soundGroupOne);
                volume = SoundConfig.volumeRandom(soundGroupOne);
                delay = soundGroupOne.config.delay;
            }
            else if (soundGroupMany != null)
            {
                if (soundGroupMany.sound_Length() != 0)
                {
                    // The index advances before it is read, so if current is 0 the first pass
                    // plays index 1. With 3 clips the order is 1, 2, 0, 1.
                    soundGroupMany.current = (soundGroupMany.current + 1) % soundGroupMany.sound_Length();
                    AudioClipLinkRef audioRef = soundGroupMany.sound_ref[soundGroupMany.current];
                    int clpid;
                    if (audioRef.persistentInMemory)
                    {
                        clpid = audioRef.clipLinkPathId;
                        // A clip link id of 0 is treated as having no clip, and no lookup is made.
                        nextClip = (clpid == 0) ? null : SoundConfig.getClipFromPersistentBank(clpid);
                    }
                    else
                    {
                        clpid = audioRef.clipLinkPathId;
                        nextClip = (clpid == 0) ? null : sceneSounds.GetClip(clpid);
                    }
                    // As with one sound, a clip that cannot be found ends the loop.
                    if (!nextClip)
                        break;
                    pitch = SoundConfig.pitchRandom(soundGroupMany);
                    volume = SoundConfig.volumeRandom(soundGroupMany);
                    delay = soundGroupMany.config.delay;
                }
                else
                    break;
            }
            else
            {
                Debug.LogWarning("Sound Looper only has proper support for SoundGroupOne(one_sounds) and SoundGroupMany(many_sounds)");
                break;
            }

            AudioSource source = audioSources[audioSourceIndex];
            // Toggles between slots 0 and 1. Only the newSoundsEveryLoop mode reaches here, and
            // Awake filled both slots for it.
            audioSourceIndex = 1 - audioSourceIndex;
            // A randomDelay of 0 skips the random draw. Otherwise a value between 0 and
            // randomDelay inclusive is added.
            float rDelay = (randomDelay == 0) ? 0 : UnityEngine.Random.Range(0f, randomDelay);
            // Clip length in seconds is samples over the clip's frequency times pitch, since playback
            // rate is 1/pitch; 48000 samples at 48000 Hz and pitch 2 gives 2 s, plus the delays.
            double duration = fixedDelay + rDelay + delay + (double)nextClip.samples / (double)nextClip.frequency * pitch;
            PlayScheduled(nextEventTime, source, nextClip, volume, pitch, delay, SoundPriority.Default);
            nextEventTime += duration;
            yield return new WaitForSeconds((float)duration);
        }
    }

    public void PlayScheduled(double time, AudioSource source, AudioClip sound, float volume, float pitch, float delay, int priority)
    {
        source.pitch = 1 / pitch;
        // Volume arrives in decibels and is turned into linear gain. The clip is scheduled only if
        // it is set and the source component is enabled.
        source.volume = SoundTool.DecibelToLinear(volume);
        source.priority = priority;
        source.clip = sound;
        if (source.clip && source.enabled)
            source.PlayScheduled(time);
    }
}
