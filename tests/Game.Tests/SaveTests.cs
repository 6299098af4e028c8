/*
 * Each test gets its own temporary directory as the game's data path, writes save slots or the
 * settings file through the game's calls, and then reads them back. Restart starts the game over
 * against the same files, so a later load has to come from disk. Loads report through callbacks,
 * and settings files are handled on pool threads. For that reason Await and Until keep running
 * engine frames until a result or a file change shows up, or until 10 s have passed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Save slots and the settings file, through the game's own calls.
public class SaveTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test has its own directory, and all the
	/// Restart calls inside that test share it.
	/// </summary>
	readonly string dir;

	public SaveTests()
	{
		dir = Directory.CreateTempSubdirectory("saves").FullName;
		// Restart repeats the data-path and register set-up after every Engine.Reset, so each
		// start sees the same directory and scene list.
		Restart();
	}

	// A fresh start of the game: every object and cache gone, the files kept.
	void Restart()
	{
		Engine.Reset();
		Application.persistentDataPath = dir;
		var register = ScriptableObject.CreateInstance<SceneIndexRegister>();
		// A scene's position in this array is its saved index: "101Start" is 1 and "102Tower" is
		// 2. The reload test checks both numbers.
		register.scenes = new[] { new SceneIndexEntry("100 Menu Cutscene", "Menu"), new SceneIndexEntry("101Start", "Start"), new SceneIndexEntry("102Tower", "Tower") };
		Resources.Add("Standard/SceneIndexRegister", register);
	}

	/// <summary>
	/// T is limited to classes so that null can mean "not delivered yet". A load that never calls
	/// back, or passes null, fails the assert in Until.
	/// </summary>
	static T Await<T>(Action<Action<T>> load) where T : class
	{
		T got = null;
		load(s => got = s);
		Until(() => got != null);
		return got;
	}

	// Settings files are read and written on pool threads: frames run until done, for at most 10 s.
	static void Until(Func<bool> done)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		// The short sleep gives pool-thread file work time to finish between frames.
		while (!done() && clock.ElapsedMilliseconds < 10000) { Engine.Frame(); System.Threading.Thread.Sleep(1); }
		// This check runs again after the loop, so a 10 s timeout fails the test.
		Assert.True(done());
	}

	static SavedGameState Passive(int slot) { return Await<SavedGameState>(f => SavedGame.LoadPassively(slot, f)); }

	/// <summary>
	/// The component is added to an inactive object, so it does not wake until the test sets its
	/// fields and activates it.
	/// </summary>
	static T Inactive<T>() where T : Component
	{
		var o = new GameObject(typeof(T).Name);
		o.SetActive(false);
		return o.AddComponent<T>();
	}

	[Fact]
	public void NewGameWritesSlotFileThatTheSlotScreenReads()
	{
		SavedGame.NewGame(2, 3);
		// The second call passes no multiplier, yet the asserts below expect the 3 from the first
		// call.
		SavedGame.NewGame(2);
		Assert.True(File.Exists(Path.Combine(dir, "SavedGames", "SavedGame2.asset")));

		var s = Passive(2);
		Assert.True(s.existsOnDisk);
		Assert.Equal(3, s.timeMultiplier);
		Assert.Equal(0, s.sceneIndex);
		Assert.False(s.glove || s.blink || s.suit || s.staff || s.gameComplete);
		Assert.Equal(0, s.orbsFound.NumTrue());
	}

	[Fact]
	public void ProgressSavedDuringPlaySurvivesReloadOfTheSlot()
	{
		SavedGame.NewGame(1);
		var player = Inactive<Player>();
		player.haveGlove = player.haveBlink = true;
		// The checkpoint in "102Tower" with index 4 must be saved as scene index 2 and checkpoint
		// 4.
		player.OnEnterCheckpoint(null, "102Tower", 4);
		SavedGame.SaveGear(player);
		SavedGame.SaveOrbFound(Orb.TeslaFather);
		SavedGame.SaveBossDefeat(Boss.Fernus);
		var opener = Inactive<PBBarrierOpener>();
		opener.barrier = Barrier.Father;
		// The barrier is opened through the push-button component, not by a direct save call.
		opener.OnPushButton();
		SavedGame.SetSceneDetected("101Start", true);
		SavedGame.SaveEndGame();

		// The loaded state must come from the file, because Restart drops every object and cache.
		Restart();
		var s = Await<SavedGameState>(f => SavedGame.Load(1, f));
		Assert.Equal((2, 4), (s.sceneIndex, s.checkpointIndex));
		Assert.True(s.glove && s.blink && !s.suit && !s.staff && s.gameComplete);
		Assert.True(s.orbsFound[(int)Orb.TeslaFather]);
		Assert.Equal(1, s.orbsFound.NumTrue());
		Assert.Equal(Boss.Fernus, s.defeatedBosses);
		Assert.Equal(Barrier.Father, s.openBarriers);
		Assert.True(s.scenesOnMap[1]);
		// A checkpoint in "102Tower" does not put it on the map. Only SetSceneDetected marks a
		// scene.
		Assert.False(s.scenesOnMap[2]);

		// Objects gated by the save react as the level wakes them.
		var gate = Inactive<DeactivateIfBarrierOpen>();
		gate.barrier = Barrier.Father;
		// Waking the gate with Father already open must deactivate it by the next frame.
		gate.gameObject.SetActive(true);
		Engine.Frame();
		Assert.False(gate.gameObject.activeSelf);
	}

	[Fact]
	public void SettingsAreSavedToTheFileAndReadBack()
	{
		var first = Await<SettingsConfigState>(SettingsConfig.Load);
		// With no settings file, these defaults are what a load returns.
		Assert.Equal((100, 100, 1, "Unknown"), (first.volume, first.musicVolume, first.maxTimeMultiplier, first.customLanguage));
		Assert.Equal(ControllerSet.Standard, first.controllerChoice);
		Assert.True(first.isFullScreen);

		SettingsConfig.SaveVolume(40);
		SettingsConfig.SaveMusicVolume(30);
		SettingsConfig.SaveGraphicsSettings(1280, 720, false, 2, true);
		SettingsConfig.SaveControlChoice((int)ControllerSet.CustomFirst);
		SettingsConfig.SaveCustomLanguage("German");

		Restart();
		var s = Await<SettingsConfigState>(SettingsConfig.Load);
		// fxVolume was never saved, so it keeps its default of 100.
		Assert.Equal((40, 100, 30), (s.volume, s.fxVolume, s.musicVolume));
		// The arguments are matched by position: 1280 and 720 are the resolution, false is full
		// screen, 2 is the light level and true is vSync.
		Assert.Equal((1280, 720, 2, false, true), (s.resolutionWidth, s.resolutionHeight, s.lightLevel, s.isFullScreen, s.vSync));
		Assert.Equal(ControllerSet.CustomFirst, s.controllerChoice);
		Assert.Equal("German", s.customLanguage);
	}

	[Fact]
	public void SettingsOfAnOlderFormatAreUpgraded()
	{
		string file = Path.Combine(dir, "Settings", "SettingsConfig.asset");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// This older file holds only volume and controller choice. Every other field has to come
		// from the defaults.
		File.WriteAllText(file, SerializedSettingsConfig.prefix + "\nMonoBehaviour:\n  m_Name: SettingsConfig\n  formatVersion: 1.5\n  volume: 60\n  controllerChoice: 1\n");

		var s = Await<SettingsConfigState>(SettingsConfig.Load);
		// A stored controller choice of 1 reads back as StandardAlt.
		Assert.Equal((60, 100, ControllerSet.StandardAlt), (s.volume, s.fxVolume, s.controllerChoice));
		Assert.Equal((1, "Unknown"), (s.maxTimeMultiplier, s.customLanguage));
		// The upgraded file is written back on a pool thread, so the test polls the file until the
		// new format version shows up.
		Until(() => File.ReadAllText(file).Contains("formatVersion: 1.8"));
	}

	[Fact]
	public void ADamagedSettingsFileIsLoggedAndTheNextChangeIsStillSaved()
	{
		string file = Path.Combine(dir, "Settings", "SettingsConfig.asset");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, "volume: {{ 60 [[");

		var log = new System.Collections.Concurrent.ConcurrentQueue<string>();
		// Log lines can arrive from pool threads, so they are collected in a concurrent queue.
		Engine.log = log.Enqueue;
		try { SettingsConfig.Load(s => { }); }
		catch (Exception e) { Debug.LogException(e); }   // a read that ends at once throws to the caller, which the engine logs
		Until(() => log.Any(l => l.Contains("SemanticErrorException")));
		// The save runs on another thread with a 5 s limit, so a hang fails the test instead of
		// blocking it.
		Assert.True(System.Threading.Tasks.Task.Run(() => SettingsConfig.SaveVolume(40)).Wait(5000), "the change hangs");
		Until(() => File.ReadAllText(file).Contains("volume: 40"));
	}

	[Theory]
	[InlineData("")]
	[InlineData("glove: {{ True [[")]
	public void DamagedOrEmptySaveFileReadsAsEmptySlot(string content)
	{
		Directory.CreateDirectory(Path.Combine(dir, "SavedGames"));
		// The slot file is either empty or not parseable. Both must behave like a slot that has no
		// file.
		File.WriteAllText(Path.Combine(dir, "SavedGames", "SavedGame3.asset"), content);

		Assert.False(Passive(3).existsOnDisk);
		var s = Await<SavedGameState>(f => SavedGame.Load(3, f));
		// These are the new-slot defaults: scene 0, multiplier 1, no glove.
		Assert.Equal((0, 1, false), (s.sceneIndex, s.timeMultiplier, s.glove));
	}

	[Fact]
	public void EmptySlotHasNoGame()
	{
		var s = Passive(1);
		Assert.False(s.existsOnDisk);
		Assert.Equal(0, s.orbsFound.NumTrue());
	}
}
