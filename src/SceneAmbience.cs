/*
 * Plays a scene's ambience in one of two ways, chosen by mode. In AmbienceControllers mode,
 * entering the scene sends one AmbienceTriggerCommand to AmbienceController: a start command, or a
 * stop command when volume is 0. In Independent mode, entering the scene starts each configured
 * clip on an idle looping source from the AudioSourcePool. Each of those sources gets an
 * AudioSourceFadeStatus, and FixedUpdate advances every fade by one step per physics tick. Exiting
 * the scene drops any pending fades and fades out every playing pool source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AudioSourceFadeStatus
{
    public float start;
    public float end;
    public float max;
    public float min;
    public int steps;
    public int current_step;
    
    public AudioSource source;
    
    public AudioSourceFadeStatus(float start, float end, int steps, AudioSource source)
    {
        this.start = start;
        this.end = end;
        this.max = Mathf.Max(start, end);
        this.min = Mathf.Min(start, end);
        this.steps = steps;
        this.source = source;
        this.current_step = 0;
    }
    
    /// <summary>
    /// True only after steps + 1 update calls, because the call at current_step == steps still sets
    /// the final value. With negative steps it is true before any update changes the volume.
    /// </summary>
    public bool finished()
    {
        return current_step > steps;
    }
    
    public void update()
    {
        // Only calls below steps interpolate, so the division never runs with steps 0. Example:
        // start 0, end -6, steps 4 gives 0, -1.5, -3 and -4.5 on the first four calls, then -6 on
        // the fifth. When end is 0, the fifth call stops the source instead.
        if (current_step < steps)
            source.volume = SoundTool.DecibelToLinear(start + (end - start) * current_step / steps);
        else if (current_step == steps)
            if (end == 0)
                source.Stop();
            else
                source.volume = SoundTool.DecibelToLinear(end);
        current_step += 1;
    }
}

[System.Serializable]
public class SceneSoundClip
{
    public AudioClip clip;
    public float volume;
}

[System.Serializable]
[RequireComponent(typeof(AudioSourcePool))]
[ExecuteInEditMode]
public class SceneAmbience : SceneBehaviour
{
    [System.NonSerialized]
    public static List<SceneAmbience> allSceneAmbiences = new List<SceneAmbience>();
    
    public SceneAmbienceMode mode;		// In which mode does this ambience operate
    public string ambienceName;		// search for a sound clip with this name
    public AmbienceControllerIndex controller;	// control which ambience module
    public bool restart;			// restart ambience when already playing
    public float volume;			// target volume for the ambience
    public AmbiencePriority priority;		// primary or secondary
    public float fadeInTime;		// time constant for fading in.
    public float duration;			// activation time
    public bool onlyOnce;			// This ambience will only be allowed to start once.
    public AmbienceStopperAction stopperAction; // When you put this onto the mute layer, you can decide what to kill.
    
    public bool customDuration;	// will be set automatically: true when we want to change ambience duration
    public bool isMusic;		// music will start on OnScreenEnter, not on Awake
    
    public List<SceneSoundClip> ambiance = new List<SceneSoundClip>();
    public float ambianceFadeTime = 2.0f;
    
    private AudioSourcePool audioSources;
    /// <summary>
    /// Awake creates this and audioSources only in Independent mode, and FixedUpdate and
    /// OnSceneExit check that mode before using them.
    /// </summary>
    private List<AudioSourceFadeStatus> audioSourceFadeStatuses;
    
    public void Awake()
    {
        if (!allSceneAmbiences.Contains(this))
        {
            allSceneAmbiences.Add(this);
        }
        if (mode == SceneAmbienceMode.Independent)
        {
            audioSources = GetComponent<AudioSourcePool>();
            audioSourceFadeStatuses = new List<AudioSourceFadeStatus>();
        }
    }
    
    public void OnDestroy()
    {
        allSceneAmbiences.Remove(this);
    }
    
    public void FixedUpdate()
    {
        if (mode == SceneAmbienceMode.Independent)
        {
            // Finished fades are collected and removed after the loop, because removing from a
            // List while foreach enumerates it throws.
            List<AudioSourceFadeStatus> fadeUpdaters = null;
            foreach (AudioSourceFadeStatus fs in audioSourceFadeStatuses)
            {
                fs.update();
                if (fs.finished())
                {
                    if (fadeUpdaters == null)
                        fadeUpdaters = new List<AudioSourceFadeStatus>();
                    fadeUpdaters.Add(fs);
                }
            }
            if (fadeUpdaters != null)
                foreach (AudioSourceFadeStatus fs in fadeUpdaters)
                    audioSourceFadeStatuses.Remove(fs);
        }
    }
    
    // SceneBehaviour interface
    
    public override void OnSceneInit()
    {
    }
    
    public override void OnSceneEnter()
    {
        if (mode == SceneAmbienceMode.AmbienceControllers)
        {
            // Volume 0 makes this trigger a stopper, with an empty name and zero fade and
            // duration. KillBoth sends Secondary priority and any other stopperAction sends
            // Primary.
            if (volume == 0)
            {
                AmbiencePriority stopper_priority;
                if (stopperAction == AmbienceStopperAction.KillBoth)
                    stopper_priority = AmbiencePriority.Secondary;
                else
                    stopper_priority = AmbiencePriority.Primary;
                AmbienceTriggerCommand message = new AmbienceTriggerCommand();
                message.controllerIndex = controller;
                message.restart = restart;
                message.name = string.Empty;
                message.volume = volume;
                message.priority = stopper_priority;
                message.fadeInTime = 0;
                message.duration = 0;
                message.onlyOnce = false;
                AmbienceController.Command(message);
            }
            else
            {
                AmbienceTriggerCommand message_start = new AmbienceTriggerCommand();
                message_start.controllerIndex = controller;
                message_start.restart = restart;
                message_start.name = ambienceName;
                message_start.volume = volume;
                message_start.priority = priority;
                message_start.fadeInTime = fadeInTime;
                message_start.duration = duration;
                message_start.onlyOnce = onlyOnce;
                AmbienceController.Command(message_start);
            }
        }
        else
        {
            foreach (SceneSoundClip clip in ambiance)
            {
                AudioSource source = audioSources.GetIdle();
                source.clip = clip.clip;
                source.volume = 0;
                source.loop = true;
                source.Play();
                // The step count is ambianceFadeTime divided by the physics tick, truncated: the
                // default 2.0 with a 0.02 tick gives about 100 steps.
                audioSourceFadeStatuses.Add(new AudioSourceFadeStatus(0, clip.volume, (int)(ambianceFadeTime / Time.fixedDeltaTime), source));
            }
        }
    }
    
    public override void OnSceneExit()
    {
        if (mode == SceneAmbienceMode.Independent)
        {
            // Unfinished fade-ins are dropped first, so that only the fade-outs queued below drive
            // the sources.
            audioSourceFadeStatuses.Clear();
            using (IEnumerator<AudioSource> playing = audioSources.EachPlaying())
            {
                while (playing.MoveNext())
                {
                    AudioSource source = playing.Current;
                    // The volume comes from the first ambiance entry with the same clip; sources
                    // playing any other clip keep this default.
                    float origVol = 96; // larger than anything
                    foreach (SceneSoundClip clip in ambiance)
                    {
                        if (source.clip == clip.clip)
                        {
                            origVol = clip.volume;
                            break;
                        }
                    }
                    float currVol = SoundTool.LinearToDecibel(source.volume);
                    // The fade ends at 0, so its last step stops the source. Its length scales
                    // with currVol / origVol: -10 against -20, with a fade time of 2 and a 0.02
                    // tick, gives about 50 steps.
                    audioSourceFadeStatuses.Add(new AudioSourceFadeStatus(currVol, 0, (int)(currVol / origVol * ambianceFadeTime / Time.fixedDeltaTime), source));
                }
            }
        }
    }
}
