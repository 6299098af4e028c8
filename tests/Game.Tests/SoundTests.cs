/*
 * Tests sound groups, looping sounds, ambience triggers and volume settings by building
 * GameObjects by hand, calling the game's sound classes and moving time forward with Engine.Frame
 * and Engine.Seconds. The constructor resets the engine, routes its log into log, gives each test
 * a new data folder and sets the static ambience and music volumes to 1. Asserts compare source
 * volumes with SoundTool.DecibelToLinear of the configured level. They also check that no log line
 * starts with "Error" or "Exception".
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Sound groups, ambience and music, through the game's own calls.
public class SoundTests
{
	readonly List<string> log = new List<string>();

	public SoundTests()
	{
		Engine.Reset();
		Engine.log = log.Add;
		Application.persistentDataPath = Directory.CreateTempSubdirectory("sound").FullName;
		Player.player = null;
		// With both static volumes at 1, a source's volume is just the linear value of its decibel
		// level, which is what the asserts compute.
		AmbienceController.ambienceVolume = AmbienceController.musicVolume = 1;
	}

	// The player prefab's parts that Player.Awake looks up.
	static Player MakePlayer()
	{
		var o = new GameObject("Player");
		// The object stays inactive while its parts are added, so Player.Awake runs only at
		// SetActive(true) below, when every child it looks up already exists.
		o.SetActive(false);
		o.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1.5f, 1);
		o.AddComponent<Rigidbody>().useGravity = false;
		foreach (var t in new[] { typeof(Attractor), typeof(AudioSourcePool), typeof(ChargeSoundEmitter), typeof(ContactAwareBody), typeof(PlayerInputController), typeof(MagneticBuffer) })
			o.AddComponent(t);
		foreach (var part in new[] { typeof(AnimationHandler), typeof(Zap), typeof(Glove), typeof(SuitRim), typeof(UpHand), typeof(ForwardHand), typeof(DownHand), typeof(GrabHand) })
		{
			var c = new GameObject(part.Name);
			c.transform.parent = o.transform;
			c.AddComponent(part);
			// The hand children get no sprite components. Every other part gets an exSprite and an
			// exSpriteAnimation.
			if (part.Name.EndsWith("Hand")) continue;
			c.AddComponent<exSprite>();
			c.AddComponent<exSpriteAnimation>();
		}
		var player = o.AddComponent<Player>();
		o.SetActive(true);
		return player;
	}

	// A 4x4 trigger zone at x.
	static T Zone<T>(float x) where T : Component
	{
		// A default BoxCollider is 1 unit wide. Scaled by 4 it covers x-2 to x+2, so zones placed
		// 10 apart never overlap.
		var o = new GameObject(typeof(T).Name, typeof(BoxCollider), typeof(T));
		o.GetComponent<BoxCollider>().isTrigger = true;
		o.transform.position = new Vector3(x, 0, 0);
		o.transform.localScale = new Vector3(4, 4, 4);
		return o.GetComponent<T>();
	}

	static AudioSource Track(AmbienceControllerIndex index, string name)
	{
		var t = AmbienceController.controllers[(int)index].transform.Find(name);
		// Returns null when the controller has no child with that name, as happens once a track
		// has been removed.
		return t ? t.GetComponent<AudioSource>() : null;
	}

	static void Move(Component c, float x, float seconds)
	{
		c.transform.position = new Vector3(x, 0, 0);
		Engine.Seconds(seconds);
	}

	[Fact]
	public void SoundGroupRetainsPlaysThroughThePoolAndReleases()
	{
		var clip = Resources.Load<AudioClip>("Sfx/Belt/1042");
		var belt = SoundConfig.config.drill.belt;
		// The link path ends in the same number that clipIDs gives the loaded clip below.
		belt.sound_ref = new[] { new AudioClipLinkRef { clipLinkPath = "Sfx/Belt/1042" } };
		Assert.Contains(belt.sound_ref[0], SoundConfig.config.GetGroupClipLinks("DrillSounds"));
		var level = new GameObject("Level");
		var sounds = level.AddComponent<SceneSounds>();
		sounds.clips = new[] { clip };
		sounds.clipIDs = new[] { 1042 };
		sounds.BuildDictionary();
		var machine = new GameObject("Belt");
		machine.transform.parent = level.transform;
		var beltSounds = machine.AddComponent<AudioSourcePool>().gameObject.AddComponent<BeltSounds>();   // Awake retains
		// One frame runs Start, which looks up the SceneSounds of the Level parent.
		Engine.Frame();                                                                                  // Start finds the level's sounds

		beltSounds.BeltSound();
		var source = machine.GetComponent<AudioSourcePool>().pool[0];
		Assert.True(source.isPlaying);
		Assert.Same(clip, source.clip);
		// 90 dB converted to a linear volume, checked to 5 decimal places.
		Assert.Equal(SoundTool.DecibelToLinear(90), source.volume, 5);
		Assert.Equal(98, source.priority);

		// Destroy takes effect at the end of the frame. The following frame runs OnDestroy, and
		// any release error would show in the log.
		UnityEngine.Object.Destroy(machine);                                                            // OnDestroy releases
		Engine.Frame();
		Assert.DoesNotContain(log, l => l.StartsWith("Error") || l.StartsWith("Exception"));
	}

	[Fact]
	public void ALooperChainsTheClipsOfItsGroupEachForItsOwnLength()
	{
		var level = new GameObject("Level");
		var sounds = level.AddComponent<SceneSounds>();
		var slow = Resources.Load<AudioClip>("Sfx/Radio/1");
		var quick = Resources.Load<AudioClip>("Sfx/Radio/2");
		// A clip's length is its samples divided by the frequency. Halving the rate doubles the
		// length, to the 2 s noted on this line.
		slow.frequency = 22050;                                                           // 2 s long
		sounds.clips = new[] { slow, quick };
		sounds.clipIDs = new[] { 1, 2 };
		sounds.BuildDictionary();
		// The third link points at id 0, which has no clip in the dictionary. The looper reaches
		// it after the two real clips, and the chain ends.
		SoundConfig.config.box.radio.sound_ref = new[] { new AudioClipLinkRef { clipLinkPath = "Sfx/Radio/1" }, new AudioClipLinkRef { clipLinkPath = "Sfx/Radio/2" }, new AudioClipLinkRef { clipLinkPath = "Sfx/Radio/0" } };
		var radio = new GameObject("Radio", typeof(AudioSourcePool));
		// Inactive until the looper's fields are set, so its start-up code sees register,
		// soundName and newSoundsEveryLoop.
		radio.SetActive(false);
		radio.transform.parent = level.transform;
		var looper = radio.AddComponent<SoundLooper>();
		(looper.register, looper.soundName, looper.newSoundsEveryLoop) = ("box", "radio", true);
		radio.SetActive(true);

		// At 1.5 s the 2 s slow clip is still playing.
		Engine.Seconds(1.5f);
		var sources = radio.GetComponents<AudioSource>();
		Assert.Same(slow, sources[0].clip);
		Assert.Null(sources[1].clip);                                                     // the next clip waits for the first to end
		// At 2.5 s the slow clip has ended and the quick clip plays on the second source.
		Engine.Seconds(1);
		Assert.Same(quick, sources[1].clip);
		Engine.Seconds(1.5f);                                                             // the third has id 0, no clip: the chain ends
		Assert.DoesNotContain(log, l => l.StartsWith("Error") || l.StartsWith("Exception"));
	}

	[Fact]
	public void TriggersStartReplaceStopAndChangeAmbienceOnTheirController()
	{
		// Zones at x 10, 20, 30, 40 and 50. The player is moved from centre to centre, entering
		// one zone at a time.
		var wind = Zone<AmbienceTrigger>(10);
		wind.ambienceName = "Wind";
		wind.volumeSource = AmbienceTriggerVolumeType.DatabaseDefault;   // 80 dB
		wind.fadeInTime = 1;
		var storm = Zone<AmbienceTrigger>(20);
		storm.ambienceName = "Storm";
		storm.volume = 86;
		storm.priority = AmbiencePriority.Primary;
		storm.fadeInTime = storm.cancelFadeOutTime = 0.5f;
		var stopPrimary = Zone<AmbienceStopper>(30);
		stopPrimary.action = AmbienceStopperAction.KillPrimary;
		stopPrimary.cancelFadeOutTime = 0.5f;
		var changer = Zone<AmbienceVolumeChanger>(40);
		changer.interpolation = AmbienceVolumeChangerInterpolation.Logarithmic;
		changer.startVolume = 40;
		changer.endVolume = 80;
		// Size 2 times scale 2 gives a world width of 4. At the centre x 40 the fraction is 0.5,
		// halfway from 40 to 80 dB, which is the 60 dB asserted below.
		changer.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);              // still 4 wide: the blend is a fraction of the width
		changer.transform.localScale = new Vector3(2, 2, 2);
		var stopBoth = Zone<AmbienceStopper>(50);
		stopBoth.cancelFadeOutTime = 0.5f;
		var player = MakePlayer();
		var a1 = AmbienceControllerIndex.A1;

		// 1.2 s is past the 1 s fade-in, so the full 80 dB level is reached.
		Move(player, 10, 1.2f);
		var windSource = Track(a1, "Wind");
		Assert.True(windSource.isPlaying);
		Assert.Equal("Wind", windSource.clip.name);
		Assert.Equal(SoundTool.DecibelToLinear(80), windSource.volume, 5);

		Move(player, 20, 0.7f);                                          // the primary layer replaces it
		Assert.Equal(SoundTool.DecibelToLinear(86), Track(a1, "Storm").volume, 5);
		// The secondary layer keeps playing at volume 0 under the primary, so it can come back
		// without restarting.
		Assert.Equal(0, windSource.volume);
		Assert.True(windSource.isPlaying);

		Move(player, 30, 0.7f);                                          // the primary stops, the secondary returns
		Assert.Null(Track(a1, "Storm"));
		Assert.Equal(SoundTool.DecibelToLinear(80), windSource.volume, 5);

		Move(player, 40, 0.3f);                                          // halfway between 40 and 80 dB
		Assert.Equal(SoundTool.DecibelToLinear(60), windSource.volume, 4);

		Move(player, 50, 0.7f);                                          // both layers fade out
		// The source has been destroyed, so the Unity object counts as false.
		Assert.False(windSource);
		Assert.Equal(0, AmbienceController.controllers[(int)a1].transform.childCount);
	}

	[Fact]
	public void MusicAndAmbienceVolumeSettingsReachThePlayingSources()
	{
		new GameObject("Mic", typeof(MicController));
		// Both commands ask for 96 dB, on an ambience controller and on a music controller.
		AmbienceController.Command(new AmbienceTriggerCommand { controllerIndex = AmbienceControllerIndex.A2, name = "Wind", volume = 96 });
		AmbienceController.Command(new AmbienceTriggerCommand { controllerIndex = AmbienceControllerIndex.M1, name = "Theme", volume = 96 });
		SettingsConfig.SaveVolume(100);
		SettingsConfig.SaveAmbienceVolume(50);
		SettingsConfig.SaveMusicVolume(25);
		SettingsConfig.ApplyOtherSettings();
		Engine.Frame();
		var wind = Track(AmbienceControllerIndex.A2, "Wind");
		var theme = Track(AmbienceControllerIndex.M1, "Theme");
		// With volume 100, ambience 50 and music 25, the sources end at 0.5 and 0.25, the ambience
		// and music settings as fractions.
		Assert.Equal(0.5f, wind.volume, 5);
		Assert.Equal(0.25f, theme.volume, 5);
		Assert.Equal(SoundPriority.Music, theme.priority);
		Assert.True(wind.ignoreListenerVolume && theme.ignoreListenerVolume);
	}

	[Fact]
	public void AnAmbienceTheDatabaseDoesNotHoldIsReportedAndNotPlayed()
	{
		var zone = Zone<AmbienceTrigger>(0);
		zone.ambienceName = "Nowhere";
		zone.volume = 80;
		zone.controller = AmbienceControllerIndex.M2;
		// Trig is called directly, without a player entering. The frame that follows lets the
		// controller report the unknown name.
		zone.Trig();
		Engine.Frame();
		Assert.Contains(log, l => l.StartsWith("Error: ") && l.Contains("'Nowhere'"));
		Assert.Equal(0, AmbienceController.controllers[(int)AmbienceControllerIndex.M2].transform.childCount);
	}
}
