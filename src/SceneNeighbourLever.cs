/*
 * Entering the trigger with a Player passes this lever to SceneNeighbourController.Load. Loading
 * starts the engine sounds and the looping wait animation. Ready plays the one-shot ready
 * animations, stops them at readyAnimationsLimit, records the neighbour scene root objects and
 * sets open. AutoClose polls those roots and, when none remain while open, Rewind plays the
 * animations backward, stops the engine loop, freezes the wait animation and clears open. Engine
 * loops end when their tokens in loopTokens are flagged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class SceneNeighbourLever : MonoBehaviour
{
    public string scene;
    public string[] scenes;

    public Animation waitAnimation; // Петля анімації місток-ліфт, поки загружаються сцени-сусіди
    public Animation[] readyAnimations; // Однократні анімації, які програються при готовності всієї сцени-сусіда
    /// <summary>
    /// Fraction of the ready clip's length where the ready animations are frozen; 1.0 lets them
    /// reach the end.
    /// </summary>
    public float readyAnimationsLimit = 1.0f;

    private Transform localTransform;
    private TowerDoorSounds localSoundConfig;
    private SceneSounds sceneSounds;

    private AudioSourcePool audioSources;

    private List<ChargeSoundEmitterToken> loopTokens = new List<ChargeSoundEmitterToken>();

    /// <summary>
    /// Starts empty so AutoClose can loop over it before Ready has run.
    /// </summary>
    private GameObject[] loadedNeighbours = new GameObject[0];

    /// <summary>
    /// Set by Ready and cleared by Rewind; Loading and Ready do nothing while it is true.
    /// </summary>
    private bool open = false;

    // Awake always called, even if script disabled !
    public void Awake()
    {
        localTransform = transform;

        // Retained here and released in OnDestroy, so the two calls stay paired for this object's
        // lifetime.
        localSoundConfig = SoundConfig.config.towerDoor;

        // Не даємо видалитись, якщо якийсь сервіс робить очистку.
        localSoundConfig.Retain();

        audioSources = GetComponent<AudioSourcePool>();
        if (!audioSources) audioSources = gameObject.AddComponent<AudioSourcePool>();
    }

    public void OnEnable()
    {
        StartCoroutine(AutoClose());
    }

    public void OnDisable()
    {
        // Stops AutoClose along with any running engine or animation coroutines; OnEnable starts
        // AutoClose again.
        StopAllCoroutines();
    }

    public void Start()
    {
        // The root's SceneSounds is passed to every SoundConfig.play call on this lever.
        sceneSounds = transform.root.GetComponent<SceneSounds>();
    }

    public IEnumerator AutoClose()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            bool foundValidScene = false;
            foreach (GameObject neighbour in loadedNeighbours)
            {
                // Destroyed objects and the null entries Ready stores both test false, so only a
                // live neighbour root keeps the lever open.
                if (neighbour) foundValidScene = true;
            }

            if (open && !foundValidScene)
            {
                // Rewind clears open before its first yield, so the next poll does not start a
                // second rewind.
                StartCoroutine(Rewind());
            }
        }
    }

    public void OnDestroy()
    {
        localSoundConfig.Release();
    }

    public ChargeSoundEmitterToken GetLoopToken()
    {
        ChargeSoundEmitterToken token = new ChargeSoundEmitterToken();
        // Tokens are only ever added, so ShutDownLoops flags every token handed out so far.
        loopTokens.Add(token);
        return token;
    }

    public void ShutDownLoops()
    {
        foreach (ChargeSoundEmitterToken token in loopTokens)
        {
            token.disabled = true;
        }
    }

    public IEnumerator LoopEngine()
    {
        if (localSoundConfig.engineRun == null) yield break;

        // The token is taken before the busy check, so a loop that never starts still holds a
        // token.
        ChargeSoundEmitterToken token = GetLoopToken();

        if (audioSources.ManagedBusy()) yield break;

        ManagedAudioSource managedSource = audioSources.GetManagedIdle();
        AudioSource source = managedSource.audioSource;
        AudioSource localAudio = source;
        localAudio.loop = true;

        SoundConfig.play(localAudio, localSoundConfig.engineRun, SoundPriority.NearbyObject(localTransform.position), sceneSounds);

        // The fade advances once every three physics steps.
        float update_delay = Time.fixedDeltaTime * 3f;

        float target_volume = SoundTool.DecibelToLinear(localSoundConfig.engineRun.config.volume);
        float t = 0;
        while (t < 0.9999f && !token.disabled)
        {
            // After n steps t equals 1 - 0.85^n (0.15, 0.2775, 0.386...), so it passes 0.9999
            // after 57 steps.
            t = 0.85f * t + 0.15f;
            source.volume = Mathf.Lerp(0, target_volume, t);
            source.priority = SoundPriority.NearbyObject(localTransform.position);
            yield return new WaitForSeconds(update_delay);
        }

        // The fade-out always starts from t = 1, whether or not the fade-in was cut short by the
        // token.
        t = 1f;
        if (!token.disabled)
        {
            source.volume = target_volume;
        }
        // Holds full volume and keeps updating priority by position until StopEngine flags the
        // token.
        while (!token.disabled)
        {
            source.priority = SoundPriority.NearbyObject(localTransform.position);
            yield return new WaitForSeconds(0.05f);
        }

        while (t > 0.0001f)
        {
            // t falls as 0.85^n and drops below 0.0001 after 57 steps.
            t = t * 0.85f;
            source.volume = Mathf.Lerp(0, target_volume, t);
            source.priority = SoundPriority.NearbyObject(localTransform.position);
            yield return new WaitForSeconds(update_delay);
        }

        source.loop = false;
        source.Stop();
        yield return null; // Дай AudioSource() дополнительный кадр, что бы он поменял свой флаг isPlaying = false
        // The source is marked spent only after that extra frame.
        managedSource.spent = true;
    }

    public IEnumerator StartEngine()
    {
        SoundConfig.play(audioSources.GetIdle(),
            localSoundConfig.engineStart,
            SoundPriority.NearbyObject(localTransform.position),
            sceneSounds);

        yield return new WaitForSeconds(0.2f);
        // The start clip gets 0.2 s before the looping engine sound begins fading in.
        StartCoroutine(LoopEngine());
    }

    public void StopEngine()
    {
        // The loops are flagged first, so they fade out while the stop clip plays.
        ShutDownLoops();
        SoundConfig.play(audioSources.GetIdle(),
            localSoundConfig.engineStop,
            SoundPriority.NearbyObject(localTransform.position),
            sceneSounds);
    }

    public void OnTriggerEnter(Collider collider)
    {
        Player player = collider.GetComponent<Player>();
        if (player) SceneNeighbourController.Load(this);
    }

    public IEnumerator Rewind()
    {
        float prevTime = 0;

        SoundConfig.play(
            audioSources.GetIdle(),
            localSoundConfig.dropStart,
            SoundPriority.NearbyObject(localTransform.position),
            sceneSounds);

        foreach (Animation animation in readyAnimations)
        {
            // An idle animation rewinds from its end; a playing one rewinds from its current time.
            // prevTime is overwritten on every pass, so the wait below uses the last animation's
            // value.
            if (!animation.isPlaying) prevTime = animation.clip.length;
            if (animation.isPlaying) prevTime = animation[animation.clip.name].time;
            animation.Play();

            // A negative speed plays the clip backward at 1.5 times normal speed, starting from
            // prevTime.
            animation[animation.clip.name].speed = -1.5f;
            animation[animation.clip.name].time = prevTime;
        }

        StopEngine();

        waitAnimation.Play();
        // Speed 0 freezes the wait animation; Loading sets it back to 1.
        waitAnimation[waitAnimation.clip.name].speed = 0;

        open = false;

        // After waiting prevTime seconds, the loop below polls every frame until every ready
        // animation's normalizedTime is at or below zero.
        yield return new WaitForSeconds(prevTime);

        bool allDone = false;

        while (!allDone)
        {
            allDone = true;
            foreach (Animation animation in readyAnimations)
            {
                if (!(animation[animation.clip.name].normalizedTime <= 0)) allDone = false;
            }
            yield return null;
        }

        SoundConfig.play(
            audioSources.GetIdle(),
            localSoundConfig.dropEnd,
            SoundPriority.NearbyObject(localTransform.position),
            sceneSounds);
    }

    public void Loading()
    {
        // Запускаем Петлю ожидания
        if (!open)
        {
            StartCoroutine(StartEngine());
            waitAnimation.Play();
            // Sets speed back to 1 in case Rewind froze the wait animation.
            waitAnimation[waitAnimation.clip.name].speed = 1f;
        }
    }

    public void Ready()
    {
        if (!open)
        {
            SoundConfig.play(
                audioSources.GetIdle(),
                localSoundConfig.liftStart,
                SoundPriority.NearbyObject(localTransform.position),
                sceneSounds);

            foreach (Animation animation in readyAnimations)
            {
                animation.Play();
                animation[animation.clip.name].speed = 1f;
            }

            StartCoroutine(LimitReadyAnimations());

            // Each name in scenes is mapped through the SceneUtils path helpers to a scene name
            // and then to its root object by GameObject.Find; names that resolve to nothing become
            // null entries.
            loadedNeighbours = scenes.Select(neighbour =>
            {
                string pathFile = SceneUtils.toOutsidePath(SceneUtils.toScenePath(neighbour));
                string sceneName = SceneUtils.FindSceneNameByPath(pathFile);
                return string.IsNullOrEmpty(sceneName) ? null : GameObject.Find(sceneName);
            }).ToArray();

            open = true;
        }
    }

    public IEnumerator LimitReadyAnimations()
    {
        // The wait is timed from the first animation's clip only: a 2 s clip with a limit of 0.8
        // waits 1.6 s.
        Animation ra = readyAnimations[0];
        yield return new WaitForSeconds(ra[ra.clip.name].length * readyAnimationsLimit);

        foreach (Animation animation in readyAnimations)
        {
            // Negative normalized times are set to 0 so every animation plays forward from the
            // start.
            if (animation[animation.clip.name].normalizedTime < 0) animation[animation.clip.name].normalizedTime = 0;
        }

        bool allDone = false;

        while (!allDone)
        {
            allDone = true;
            foreach (Animation animation in readyAnimations)
            {
                if (animation[animation.clip.name].normalizedTime < readyAnimationsLimit)
                {
                    allDone = false;
                }
                else
                {
                    // Each animation is pinned at the limit and stopped once it reaches it; the
                    // loop ends when all have.
                    animation[animation.clip.name].normalizedTime = readyAnimationsLimit;
                    animation[animation.clip.name].speed = 0;
                }
            }
            yield return null;
        }

        // liftEnd plays only after every ready animation is frozen.
        SoundConfig.play(
            audioSources.GetIdle(),
            localSoundConfig.liftEnd,
            SoundPriority.NearbyObject(localTransform.position),
            sceneSounds);
    }
}
