/*
 * Central sound configuration asset: a lazily loaded singleton ScriptableObject that holds one
 * sound-list object per game entity, plus static helpers that resolve clips and start, fade or
 * retune AudioSources. Each play or fade helper first resolves an AudioClipLinkRef to a clip. It
 * takes the clip from the PersistentSoundBank when the ref is marked persistentInMemory and
 * otherwise from the caller's SceneSounds, randomizes volume and pitch from the group's config,
 * and hands everything to play_internal. Fadeable variants record a per-source fade-out time in a
 * shared static dictionary that fade_out later reads. The instance methods fan the same call out
 * over all 49 sound-list fields, and a name-keyed table built on demand lets callers reach a list
 * by string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using Random = UnityEngine.Random;
#pragma warning disable 219

/// <summary>
/// Asset type reached through the config property; the instance fields are the per-entity sound
/// lists, while shared playback state lives in the static fade-out table and in the round-robin
/// index each group object carries.
/// </summary>
[System.Serializable]
public class SoundConfig : ScriptableObject
{
    /// <summary>
    /// Cache for the asset loaded by config, shared by every caller in the process.
    /// </summary>
    [System.NonSerialized] static SoundConfig soundConfig;
    
    public static SoundConfig config
    {
        get
        {
            // Uses Unity's overloaded boolean check, so a cached asset that has been destroyed or
            // unloaded counts as missing and triggers a fresh load. Resources.Load returns null
            // when no asset exists at the path, in which case config yields null and the next
            // access tries again.
            if (!soundConfig)
                soundConfig = (SoundConfig)Resources.Load("Standard/SoundConfig", typeof(SoundConfig));
            return soundConfig;
        }
    }

    [HideInInspector]
    public bool initiated;
    
    public GlobalSoundConfig globalConfig;

    /// <summary>
    /// Lookup from a group name string to its sound-list object; it stays null until
    /// InitializeNamedGroups runs, which GetGroupClipLinks and GetSoundGroupNames trigger on first
    /// use.
    /// </summary>
    Hash NamedGroups;
    
    //Sound lists
    public IronlouseSounds ironlouse;
    public VoltWalkerSounds voltWalker;
    public VoltWalkerTrashSounds voltWalkerTrash;
    public FaradeusEggSounds egg;
    public PlayerSounds player;
    public SoldierSounds soldier;
    public SoldierOutlineSounds soldierOutline;
    public GrueSounds grue;
    public CogSounds cog;
    public MagnetFlySounds magnetfly;
    public FlowerSounds flower;
    public BoxSounds box;
    public FernusSounds fernus;
    public FaradeusSounds faradeus;
    public NikolaiSounds nikolai;
    public OrbSounds orb;
    public DebriSounds debri;
    public KingSounds king;
    public FlowerBoxPlatformSounds flowerBoxPlatform;
    public ObjectFrequentSounds otherFrequent;
    public StatueSounds statue;
    public GateSounds gate;
    public CompactorSounds compactor;
    public DoorSounds door;
    public WheelSounds wheel;
    public CatSounds cat_;
    public OrbPickupSounds orbPickup;
    public TowerDoorSounds towerDoor;
    public SpringButtonSounds springButton;
    public KingSecuritySounds kingSecurity;
    public BreakableWallSounds breakableWall;
    public RavenSounds raven;
    public OlegOtherSounds olegOther;
    public TowerBarrierSounds towerBarrier;
    public NatureSounds nature;
    public TheaterSounds1 theatre1;
    public TheaterSounds2 theatre2;
    public TheaterSounds3 theatre3;
    public RobotSounds robot;
    public MagnetBallSounds magnetBall;
    public MenuSounds menu;
    public MapSounds mapGallery;
    public OlegSounds oleg;
    public OlegWalker oleg2;
    public IngotSounds ingot;
    public DrillSounds drill;
    public MachineSounds machine;
    public OrbDoorSounds orbDoor;
    public DebugSounds test;

    public SoundConfig()
    {
    }

    
    /// <summary>
    /// Spreads the base pitch uniformly across plus or minus pitchRange: Random.value lies in [0,
    /// 1], so 2*(value - 0.5) lies in [-1, 1]. For example pitch 1, pitchRange 0.1 and Random.value
    /// 0.75 give 1 + 0.1*2*0.25 = 1.05; the extremes are 0.9 and 1.1.
    /// </summary>
    public static float pitchRandom(SoundGroup group) => group.config.pitch + group.config.pitchRange*2*(Random.value - 0.5f);
    /// <summary>
    /// Identical formula as an overload for SoundGroupFadeAble.
    /// </summary>
    public static float pitchRandom(SoundGroupFadeAble group) => group.config.pitch + group.config.pitchRange*2*(Random.value - 0.5f);
    /// <summary>
    /// Volume is randomized the same way around config.volume within plus or minus volumeRange;
    /// play_internal passes the result through SoundTool.DecibelToLinear rather than assigning it
    /// to the source directly.
    /// </summary>
    public static float volumeRandom(SoundGroup group) => group.config.volume + group.config.volumeRange*2*(Random.value - 0.5f);
    public static float volumeRandom(SoundGroupFadeAble group) => group.config.volume + group.config.volumeRange*2*(Random.value - 0.5f);

    /// <summary>
    /// Clip id 0 means no clip: it returns null without touching sceneSounds, so a null SceneSounds
    /// is never dereferenced for an unset link.
    /// </summary>
    public static AudioClip getClipFromScene(SceneSounds sceneSounds, int clipLinkPathId)
    {
        return clipLinkPathId == 0? null: sceneSounds.GetClip(clipLinkPathId);
    }

    public static AudioClip getClipFromPersistentBank(int clipLinkPathId)
    {
        // Id 0 short-circuits to null as in getClipFromScene. Without a bank instance the lookup
        // logs and returns null, so the sound is skipped instead of throwing.
        if (clipLinkPathId == 0) return null;
        var bank = PersistentSoundBank.instance;
        // Unity's object check, so a destroyed bank is treated like an absent one.
        if (bank)
            return bank.GetClip(clipLinkPathId);
        Debug.Log("No PersistentSoundBank detected! Ignore if in editor");
        return null;
    }
    
    /// <summary>
    /// Last fade-out time recorded per AudioSource by the fadeable play and fade_in helpers;
    /// fade_out reads it to decide how long to fade. Being static and keyed by source, it is shared
    /// by every caller, and a later fadeable play on the same source overwrites the earlier value.
    /// </summary>
    [System.NonSerialized] static Dictionary<AudioSource, float> fadeOutDurations = new Dictionary<AudioSource, float>();
    
    
    /// <summary>
    /// Common back end of every play helper: volume and pitch arrive already randomized and scaled,
    /// and priority is applied as given. If the requested clip is already on the source and
    /// playing, nothing restarts and the source is switched to looping; otherwise the clip is
    /// swapped in and started after delay seconds.
    /// </summary>
    public static void play_internal(AudioSource source, AudioClip sound, float volume, float pitch, float delay, int priority)
    {
        // The source gets the reciprocal of the requested pitch: 1.25 becomes 0.8 and 0.8 becomes
        // 1.25, so larger group pitch values play lower.
        source.pitch = 1/pitch;
        // The fade helpers pass 0 here and let their SoundFader move the volume afterwards.
        source.volume = SoundTool.DecibelToLinear(volume);
        source.priority = priority;
        
        // Repeating the clip that is currently sounding does not retrigger it; setting loop turns
        // it into a continuous sound, while the pitch, volume and priority set above still take
        // effect.
        if (sound == source.clip && source.isPlaying)
            source.loop = true;
        else
        {
            // A null clip is assigned too, clearing the source, and the check below then skips
            // playback; a disabled source also gets its new clip and settings but is not started.
            source.clip = sound;
            if (source.clip && source.enabled)
                source.PlayDelayed(delay);
        }
    }
    //SoundGroupOne
    public static void play(AudioSource source, SoundGroupOne sound, int priority, SceneSounds sceneSounds)
    {
        // Chooses where the clip lives: persistentInMemory refs come from the global bank, others
        // from the scene's SceneSounds. The same choice is repeated in every helper below.
        AudioClip clip = sound.sound_ref.persistentInMemory
            ? getClipFromPersistentBank(sound.sound_ref.clipLinkPathId)
            : getClipFromScene(sceneSounds, sound.sound_ref.clipLinkPathId);
        // A missing clip (id 0, no bank, or a null result from the scene lookup) ends the call
        // before the source is touched.
        if (!clip) return;
        play_internal(source, clip, volumeRandom(sound), pitchRandom(sound), sound.config.delay, priority);
    }
    public static void play(AudioSource source, SoundGroupOneFadeAble sound, int priority, SceneSounds sceneSounds)
    {
        // The fade-out time is stored before the clip check, so it is recorded even when nothing
        // plays.
        fadeOutDurations[source] = sound.config.fadeOutTime;
        AudioClip clip = sound.sound_ref.persistentInMemory? getClipFromPersistentBank(sound.sound_ref.clipLinkPathId): getClipFromScene(sceneSounds, sound.sound_ref.clipLinkPathId);
        if (!clip) return;
        play_internal(source, clip, volumeRandom(sound), pitchRandom(sound), sound.config.delay, priority);
    }

    /// <summary>
    /// Fades a single-clip group in, adding a new SoundFader component to go on each call that
    /// proceeds.
    /// </summary>
    public static void fade_in(GameObject go, AudioSource source, SoundGroupOneFadeAble sound, int priority, SceneSounds sceneSounds)
    {
        float pitch = pitchRandom(sound);
        float volume = volumeRandom(sound);
        // If the source is already sounding, only its volume and pitch are faded toward the new
        // random targets; the current clip keeps playing and the stored fade-out time is left
        // unchanged.
        if (source.isPlaying)
        {
            SoundFader soundFader = go.AddComponent<SoundFader>();
            soundFader.Init(source, sound.config.fadeInTime, volume, pitch);
            soundFader.Fade();
        }
        else
        {
            AudioClip clip = sound.sound_ref.persistentInMemory? getClipFromPersistentBank(sound.sound_ref.clipLinkPathId): getClipFromScene(sceneSounds, sound.sound_ref.clipLinkPathId);
            // No fader is added to go when the clip cannot be found.
            if (!clip) return;

            SoundFader soundFader = go.AddComponent<SoundFader>();
            soundFader.Init(source, sound.config.fadeInTime, volume, pitch);
            fadeOutDurations[source] = sound.config.fadeOutTime;
            // The clip starts with a volume argument of 0, and the fader initialised above, with
            // fadeInTime and the randomized volume and pitch, takes it from there once Fade is
            // called.
            play_internal(source, clip, 0, pitch, sound.config.delay, priority);
            soundFader.Fade();   
        }
    }
    
    /// <summary>
    /// Multi-clip variant: it returns early on an empty group, and otherwise attaches the
    /// SoundFader before checking isPlaying, so a fader is created on both branches.
    /// </summary>
    public static void fade_in(GameObject go, AudioSource source, SoundGroupManyFadeAble sound, int priority, SceneSounds sceneSounds)
    {
        if (sound.sound_Length() == 0) return;
        float pitch = pitchRandom(sound);
        SoundFader soundFader = go.AddComponent<SoundFader>();
        soundFader.Init(source, sound.config.fadeInTime, volumeRandom(sound), pitch);
        if (source.isPlaying)
        {
            soundFader.Fade();
        }
        else
        {
            fadeOutDurations[source] = sound.config.fadeOutTime;
            // The round-robin index advances only when a new clip starts; with 3 clips and current
            // 2 the next index is (2 + 1) % 3 = 0.
            sound.current = (sound.current + 1) % sound.sound_Length();
            var clipLink = sound.sound_ref[sound.current];
            AudioClip clip = clipLink.persistentInMemory? getClipFromPersistentBank(clipLink.clipLinkPathId): getClipFromScene(sceneSounds, clipLink.clipLinkPathId);
            // The clip is passed without a null check; a null clip leaves the source with no clip
            // and not playing, and Fade is still called.
            play_internal(source, clip, 0, pitch, sound.config.delay, priority);
            soundFader.Fade();
        }
    }

    /// <summary>
    /// Fades to volume 0 at the source's current pitch over the fade-out time recorded for this
    /// source; a source never played through a fadeable helper gets 0 from TryGetValue. A silent
    /// source is left alone and no fader is added.
    /// </summary>
    public static void fade_out(GameObject go, AudioSource source)
    {
        if (source.isPlaying)
        {
            float fadeOut = 0;
            fadeOutDurations.TryGetValue(source, out fadeOut);
            SoundFader soundFader = go.AddComponent<SoundFader>();
            soundFader.Init(source, fadeOut, 0, source.pitch);
            soundFader.Fade();
        }
    }

    /// <summary>
    /// Convenience overload with a volume scale of 1.
    /// </summary>
    public static void play(AudioSource source, SoundGroupMany sound, int priority, SceneSounds sceneSounds) => play(source, sound, 1, priority, sceneSounds);

    public static void play(AudioSource source, SoundGroupMany sound, float volumeScale, int priority, SceneSounds sceneSounds)
    {
        // A source that is still playing is not interrupted: the call is dropped and the
        // round-robin index does not advance.
        if (source.isPlaying) return;
        if (sound.sound_Length() == 0) return;
        // Cycles through the clips in order, wrapping to 0; the index lives on the group object,
        // so every caller passing the same group instance shares one sequence.
        sound.current = (sound.current + 1) % sound.sound_Length();
        var clipLink = sound.sound_ref[sound.current];
        AudioClip clip = clipLink.persistentInMemory? getClipFromPersistentBank(clipLink.clipLinkPathId): getClipFromScene(sceneSounds, clipLink.clipLinkPathId);
        // volumeScale multiplies the randomized volume before play_internal converts it, e.g. 0.5
        // times 4 gives 2. As in fade_in, a null clip is not filtered out here.
        play_internal(source, clip, volumeScale*volumeRandom(sound), pitchRandom(sound), sound.config.delay, priority);
    }
    public static void play(AudioSource source, SoundGroupManyFadeAble sound, int priority, SceneSounds sceneSounds) => play(source, sound, 1, priority, sceneSounds);
    /// <summary>
    /// Same round-robin playback for fadeable multi-clip groups, but unlike the fadeable
    /// single-clip play it records no fade-out time.
    /// </summary>
    public static void play(AudioSource source, SoundGroupManyFadeAble sound, float volumeScale, int priority, SceneSounds sceneSounds)
    {
        if (source.isPlaying) return;
        if (sound.sound_Length() == 0) return;
        sound.current = (sound.current + 1) % sound.sound_Length();
        AudioClipLinkRef clipLink = sound.sound_ref[sound.current];
        AudioClip clip = clipLink.persistentInMemory? getClipFromPersistentBank(clipLink.clipLinkPathId): getClipFromScene(sceneSounds, clipLink.clipLinkPathId);
        play_internal(source, clip, volumeScale*volumeRandom(sound), pitchRandom(sound), sound.config.delay, priority);
    }
    
        
    
    
    /// <summary>
    /// Picks the positive or negative clip by charge; any other Charge value leaves the clip null
    /// and returns. There is no randomization and no delay: volume is volumeScale times
    /// config.volume and pitch is the caller's pitch times config.pitch, e.g. 1.2 times 0.5 gives
    /// 0.6, which play_internal turns into a source pitch of about 1.67.
    /// </summary>
    public static void play(AudioSource source, SoundGroupPolarized sound, Charge charge, float volumeScale, float pitch, int priority, SceneSounds sceneSounds)
    {
        AudioClip clip = default(AudioClip);
        if (charge == Charge.Positive)
            clip = sound.positive_ref.persistentInMemory? getClipFromPersistentBank(sound.positive_ref.clipLinkPathId):getClipFromScene(sceneSounds, sound.positive_ref.clipLinkPathId);
        else if (charge == Charge.Negative)
            clip = sound.negative_ref.persistentInMemory? getClipFromPersistentBank(sound.negative_ref.clipLinkPathId):getClipFromScene(sceneSounds, sound.negative_ref.clipLinkPathId);
        if (!clip) return;        
        if (clip)
            play_internal(source, clip, volumeScale * sound.config.volume, pitch*sound.config.pitch, 0, priority);
    }

    /// <summary>
    /// Retunes a source in place without touching its clip or playback state, using the same
    /// formulas as the scaled polarized play; pitch 2 with config.pitch 0.5 gives 1/(2*0.5) = 1.
    /// </summary>
    public static void set_pitch_and_volume(AudioSource source, SoundGroupPolarized sound, float volumeScale, float pitch, int priority)
    {
        source.priority = priority;
        source.pitch = 1 / (pitch * sound.config.pitch);
        source.volume = SoundTool.DecibelToLinear(volumeScale * sound.config.volume);
    }

    /// <summary>
    /// Randomized counterpart of the scaled polarized play, honouring config.delay.
    /// </summary>
    public static void play(AudioSource source, SoundGroupPolarized sound, Charge charge, int priority, SceneSounds sceneSounds)
    {
        AudioClip clip = default(AudioClip);
        if (charge == Charge.Positive)
            clip = sound.positive_ref.persistentInMemory? getClipFromPersistentBank(sound.positive_ref.clipLinkPathId):getClipFromScene(sceneSounds, sound.positive_ref.clipLinkPathId);
        else if (charge == Charge.Negative)
            clip = sound.negative_ref.persistentInMemory? getClipFromPersistentBank(sound.negative_ref.clipLinkPathId):getClipFromScene(sceneSounds, sound.negative_ref.clipLinkPathId);
        if (!clip) return;                                                             
        if (clip)
            play_internal(source, clip, volumeRandom(sound), pitchRandom(sound), sound.config.delay, priority);
    }

    /// <summary>
    /// Three-way version: Neutral selects neutral_ref; any other charge value yields no clip and
    /// nothing plays.
    /// </summary>
    public static void play(AudioSource source, SoundGroupTriPolarized sound, Charge charge, int priority, SceneSounds sceneSounds)
    {
        AudioClip clip = default(AudioClip);
        if (charge == Charge.Positive)
            clip = sound.positive_ref.persistentInMemory? getClipFromPersistentBank(sound.positive_ref.clipLinkPathId):getClipFromScene(sceneSounds, sound.positive_ref.clipLinkPathId);
        else if (charge == Charge.Negative)
            clip = sound.negative_ref.persistentInMemory? getClipFromPersistentBank(sound.negative_ref.clipLinkPathId):getClipFromScene(sceneSounds, sound.negative_ref.clipLinkPathId);
        else if (charge == Charge.Neutral)
            clip = sound.neutral_ref.persistentInMemory? getClipFromPersistentBank(sound.neutral_ref.clipLinkPathId):getClipFromScene(sceneSounds, sound.neutral_ref.clipLinkPathId);
        if (!clip) return;
        play_internal(source, clip, volumeRandom(sound), pitchRandom(sound), sound.config.delay, priority);
    }
    /// <summary>
    /// Forwards preloading to all 49 sound-list fields in declaration order; every field has to be
    /// assigned on the asset, since a null one throws here.
    /// </summary>
    public void PreloadPersistentSounds()
    {
        ironlouse.PreloadPersistentSounds();
        voltWalker.PreloadPersistentSounds();
        voltWalkerTrash.PreloadPersistentSounds();
        egg.PreloadPersistentSounds();
        player.PreloadPersistentSounds();
        soldier.PreloadPersistentSounds();
        soldierOutline.PreloadPersistentSounds();
        grue.PreloadPersistentSounds();
        cog.PreloadPersistentSounds();
        magnetfly.PreloadPersistentSounds();
        flower.PreloadPersistentSounds();
        box.PreloadPersistentSounds();
        fernus.PreloadPersistentSounds();
        faradeus.PreloadPersistentSounds();
        nikolai.PreloadPersistentSounds();
        orb.PreloadPersistentSounds();
        debri.PreloadPersistentSounds();
        king.PreloadPersistentSounds();
        flowerBoxPlatform.PreloadPersistentSounds();
        otherFrequent.PreloadPersistentSounds();
        statue.PreloadPersistentSounds();
        gate.PreloadPersistentSounds();
        compactor.PreloadPersistentSounds();
        door.PreloadPersistentSounds();
        wheel.PreloadPersistentSounds();
        cat_.PreloadPersistentSounds();
        orbPickup.PreloadPersistentSounds();
        towerDoor.PreloadPersistentSounds();
        springButton.PreloadPersistentSounds();
        kingSecurity.PreloadPersistentSounds();
        breakableWall.PreloadPersistentSounds();
        raven.PreloadPersistentSounds();
        olegOther.PreloadPersistentSounds();
        towerBarrier.PreloadPersistentSounds();
        nature.PreloadPersistentSounds();
        theatre1.PreloadPersistentSounds();
        theatre2.PreloadPersistentSounds();
        theatre3.PreloadPersistentSounds();
        robot.PreloadPersistentSounds();
        magnetBall.PreloadPersistentSounds();
        menu.PreloadPersistentSounds();
        mapGallery.PreloadPersistentSounds();
        oleg.PreloadPersistentSounds();
        oleg2.PreloadPersistentSounds();
        ingot.PreloadPersistentSounds();
        drill.PreloadPersistentSounds();
        machine.PreloadPersistentSounds();
        orbDoor.PreloadPersistentSounds();
        test.PreloadPersistentSounds();
    }

    /// <summary>
    /// Calls Reset on every sound-list field, in the same order as PreloadPersistentSounds.
    /// </summary>
    public void ResetSoundGroups()
    {
        ironlouse.Reset();
        voltWalker.Reset();
        voltWalkerTrash.Reset();
        egg.Reset();
        player.Reset();
        soldier.Reset();
        soldierOutline.Reset();
        grue.Reset();
        cog.Reset();
        magnetfly.Reset();
        flower.Reset();
        box.Reset();
        fernus.Reset();
        faradeus.Reset();
        nikolai.Reset();
        orb.Reset();
        debri.Reset();
        king.Reset();
        flowerBoxPlatform.Reset();
        otherFrequent.Reset();
        statue.Reset();
        gate.Reset();
        compactor.Reset();
        door.Reset();
        wheel.Reset();
        cat_.Reset();
        orbPickup.Reset();
        towerDoor.Reset();
        springButton.Reset();
        kingSecurity.Reset();
        breakableWall.Reset();
        raven.Reset();
        olegOther.Reset();
        towerBarrier.Reset();
        nature.Reset();
        theatre1.Reset();
        theatre2.Reset();
        theatre3.Reset();
        robot.Reset();
        magnetBall.Reset();
        menu.Reset();
        mapGallery.Reset();
        oleg.Reset();
        oleg2.Reset();
        ingot.Reset();
        drill.Reset();
        machine.Reset();
        orbDoor.Reset();
        test.Reset();
    }
    
    /// <summary>
    /// Lazy iterator that concatenates each list's clip refs in field order; no list is queried
    /// until enumeration reaches it, so a partial enumeration touches only the leading lists.
    /// </summary>
    public IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
    {
        foreach (var clipLinkRef in ironlouse.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in voltWalker.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in voltWalkerTrash.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in egg.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in player.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in soldier.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in soldierOutline.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in grue.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in cog.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in magnetfly.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in flower.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in box.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in fernus.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in faradeus.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in nikolai.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in orb.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in debri.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in king.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in flowerBoxPlatform.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in otherFrequent.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in statue.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in gate.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in compactor.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in door.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in wheel.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in cat_.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in orbPickup.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in towerDoor.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in springButton.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in kingSecurity.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in breakableWall.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in raven.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in olegOther.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in towerBarrier.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in nature.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in theatre1.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in theatre2.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in theatre3.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in robot.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in magnetBall.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in menu.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in mapGallery.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in oleg.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in oleg2.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in ingot.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in drill.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in machine.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in orbDoor.AllClipLinkRefs())
            yield return clipLinkRef;
        
        foreach (var clipLinkRef in test.AllClipLinkRefs())
            yield return clipLinkRef;
    }

    /// <summary>
    /// Rebuilds the name table from scratch; creating a new Hash first means repeated calls never
    /// add a key twice. Each key is the declared type name of its field, not the field name, e.g.
    /// "DebugSounds" for test and "OlegWalker" for oleg2.
    /// </summary>
    public void InitializeNamedGroups()
    {
        NamedGroups = new Hash();
        NamedGroups.Add("IronlouseSounds", ironlouse);
        NamedGroups.Add("VoltWalkerSounds", voltWalker);
        NamedGroups.Add("VoltWalkerTrashSounds", voltWalkerTrash);
        NamedGroups.Add("FaradeusEggSounds", egg);
        NamedGroups.Add("PlayerSounds", player);
        NamedGroups.Add("SoldierSounds", soldier);
        NamedGroups.Add("SoldierOutlineSounds", soldierOutline);
        NamedGroups.Add("GrueSounds", grue);
        NamedGroups.Add("CogSounds", cog);
        NamedGroups.Add("MagnetFlySounds", magnetfly);
        NamedGroups.Add("FlowerSounds", flower);
        NamedGroups.Add("BoxSounds", box);
        NamedGroups.Add("FernusSounds", fernus);
        NamedGroups.Add("FaradeusSounds", faradeus);
        NamedGroups.Add("NikolaiSounds", nikolai);
        NamedGroups.Add("OrbSounds", orb);
        NamedGroups.Add("DebriSounds", debri);
        NamedGroups.Add("KingSounds", king);
        NamedGroups.Add("FlowerBoxPlatformSounds", flowerBoxPlatform);
        NamedGroups.Add("ObjectFrequentSounds", otherFrequent);
        NamedGroups.Add("StatueSounds", statue);
        NamedGroups.Add("GateSounds", gate);
        NamedGroups.Add("CompactorSounds", compactor);
        NamedGroups.Add("DoorSounds", door);
        NamedGroups.Add("WheelSounds", wheel);
        NamedGroups.Add("CatSounds", cat_);
        NamedGroups.Add("OrbPickupSounds", orbPickup);
        NamedGroups.Add("TowerDoorSounds", towerDoor);
        NamedGroups.Add("SpringButtonSounds", springButton);
        NamedGroups.Add("KingSecuritySounds", kingSecurity);
        NamedGroups.Add("BreakableWallSounds", breakableWall);
        NamedGroups.Add("RavenSounds", raven);
        NamedGroups.Add("OlegOtherSounds", olegOther);
        NamedGroups.Add("TowerBarrierSounds", towerBarrier);
        NamedGroups.Add("NatureSounds", nature);
        NamedGroups.Add("TheaterSounds1", theatre1);
        NamedGroups.Add("TheaterSounds2", theatre2);
        NamedGroups.Add("TheaterSounds3", theatre3);
        NamedGroups.Add("RobotSounds", robot);
        NamedGroups.Add("MagnetBallSounds", magnetBall);
        NamedGroups.Add("MenuSounds", menu);
        NamedGroups.Add("MapSounds", mapGallery);
        NamedGroups.Add("OlegSounds", oleg);
        NamedGroups.Add("OlegWalker", oleg2);
        NamedGroups.Add("IngotSounds", ingot);
        NamedGroups.Add("DrillSounds", drill);
        NamedGroups.Add("MachineSounds", machine);
        NamedGroups.Add("OrbDoorSounds", orbDoor);
        NamedGroups.Add("DebugSounds", test);
    }

    public void RetainGroup(string groupName){
    }
    public void ReleaseGroup(string groupName){
    }
    
    public IEnumerable<AudioClipLinkRef> GetGroupClipLinks(string groupName)
    {
        // The lookup gives null for an unknown name or for a list that is not an ISoundGroup, and
        // the call then throws NullReferenceException.
        if (NamedGroups == null) InitializeNamedGroups();
        return (NamedGroups[groupName] as ISoundGroup).AllClipLinkRefs();
    }

    /// <summary>
    /// Being an iterator, the lazy initialisation runs on the first MoveNext rather than when the
    /// method is called. Names come out in hashtable order, not the order they were added.
    /// </summary>
    public IEnumerator<string> GetSoundGroupNames()
    {
        if (NamedGroups == null) InitializeNamedGroups();
        foreach (var key in NamedGroups.Keys)
            yield return key as string;
    }
}
