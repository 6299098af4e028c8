/*
 * Drives a HostSession with key lines such as "wait 1", "Space" or "D 1" and checks the outcome:
 * the intro, the menus, the save slot, the Player's place, the time scale, sounds and settings.
 * The constructor resets the engine's static state before it builds the session, so each test
 * starts with no scenes, no intro and an empty data folder. Menu and level events arrive as text
 * lines in output, and the tests match them exactly. NewGame, SavedSlot and AtCheckpoint carry the
 * steps that several tests share.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The start: the host's first scene, driven by key lines the way the host program drives it.
public class HostTests
{
	/// <summary>
	/// Receives the Engine's log and the session's own lines, so asserts can match entries such as
	/// "menu: Slot1 \"Empty\"".
	/// </summary>
	readonly List<string> output = new List<string>();
	readonly HostSession host;

	public HostTests()
	{
		// Statics are cleared before the session is built, so the player, scenes or intro flag
		// left by an earlier test can't leak into this one.
		Engine.Reset();
		Engine.log = output.Add;
		// Each test instance gets a new temporary folder, so a slot saved by one test is never
		// found by another. The empty-slot tests depend on this.
		Application.persistentDataPath = Directory.CreateTempSubdirectory("host").FullName;
		Intro.used = false;
		Scene.allScenes.Clear();
		host = new HostSession(output.Add);
	}

	// From the intro: skip it, New Game, the first slot (empty), and the Player's arrival.
	void NewGame()
	{
		// "wait 1" lets the intro start, Space skips it, the first Return picks New Game, the
		// second picks Slot1, and "wait 3" gives the level time to load.
		host.Play("wait 1", "Space", "Return", "Return", "wait 3");
	}

	// The slot file is read on a pool thread: frames run until it has come in, for at most 10 s.
	SavedGameState SavedSlot()
	{
		SavedGameState saved = null;
		// The callback runs on a pool thread, so saved stays null until it has run.
		SavedGame.LoadPassively(1, s => saved = s);
		// Up to 1000 rounds of one 0.01 s frame and a 10 ms sleep, about 10 s in all. If the read
		// never arrives, null is returned and the caller fails on its first field access.
		for (int i = 0; i < 1000 && saved == null; i++) { host.Run(0.01f); System.Threading.Thread.Sleep(10); }
		return saved;
	}

	static void AtCheckpoint()
	{
		// The third argument is the precision in decimal places, so any x from -0.005 to 0.005
		// passes.
		Assert.Equal(0, Player.player.transform.position.x, 2);
		Assert.Equal(0.75f, Player.player.transform.position.y, 2);   // feet on the floor, in the checkpoint box
		Assert.Equal("101Entrance", Player.player.checkpoint.GetSceneName());
	}

	[Fact]
	public void TheIntroGivesWayToTheMainMenuOnAKey()
	{
		host.Play("wait 1");
		Assert.True(Intro.used);                              // the movie is playing
		Assert.Null(HostScene.Selected);
		host.Play("Space");
		Assert.False(GameObject.Find("Intro"));
		Assert.Equal("NewGame", HostScene.Selected.name);
		Assert.Contains("menu: NewGame \"New Game\"", output);
		// The menu runs at normal speed. Compare the pause menu, which sets the time scale to 0.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void NewGameInAnEmptySlotReachesTheLevelWithTheSlotSaved()
	{
		NewGame();
		Assert.Contains("menu: Slot1 \"Empty\"", output);
		AtCheckpoint();
		Assert.True(MenuPrefabLoader.loader.inGame);
		// The slot file is written as soon as the level is reached, under SavedGames in the
		// per-test folder.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "SavedGames/SavedGame1.asset")));
		var saved = SavedSlot();
		Assert.True(saved.existsOnDisk);
		Assert.Equal(0, saved.sceneIndex);                   // 101Entrance, checkpoint 0
		Assert.Equal(0, saved.checkpointIndex);
	}

	[Fact]
	public void LoadGameOfThatSlotPutsThePlayerBackAtItsCheckpoint()
	{
		NewGame();
		// Walking off first makes the return to the checkpoint visible. Without it the Player
		// would already stand there.
		host.Play("D 1");
		Assert.True(Player.player.transform.position.x > 1);           // walked away
		host.Play("Escape", "DownArrow", "Return", "wait 2");          // pause, Main Menu
		host.Play("DownArrow", "Return", "Return", "wait 4");         // Load Game, Slot1
		Assert.Contains("menu: Slot1 \"Entrance\"", output);
		Assert.Contains("level loaded: 101Entrance (additive)", output);
		// The leading slash matches only a root object of that name.
		Assert.False(GameObject.Find("/110Background"));
		AtCheckpoint();
	}

	[Fact]
	public void ThePlayerWalksAndJumpsOnTheFloorByKey()
	{
		NewGame();
		host.Play("D 1");
		var p = Player.player.transform.position;
		// The message shows the actual position when the assert fails.
		Assert.True(p.x > 3, "walked right to " + p);
		Assert.Equal(0.75f, p.y, 2);
		host.Play("A 0.5");
		Assert.True(Player.player.transform.position.x < p.x - 1);
		// Space: the launch clip's event lifts the Player off the floor, and it lands again.
		host.Play("Space 0.1");
		Assert.True(Player.player.transform.position.y > 1, "jumped to " + Player.player.transform.position);
		host.Play("wait 1");
		Assert.Equal(0.75f, Player.player.transform.position.y, 2);
	}

	[Fact]
	public void EscapeOpensThePauseMenuAndItReturnsToTheMainMenu()
	{
		NewGame();
		host.Play("Escape");
		Assert.True(MenuPrefabLoader.loader.menuActive);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Resume", HostScene.Selected.name);
		host.Play("DownArrow", "Return", "wait 2");                   // Main Menu
		Assert.Equal(HostScene.Name, Application.loadedLevelName);
		Assert.False(Player.player);
		Assert.Equal("NewGame", HostScene.Selected.name);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void LoadGameOnAnEmptySlotLoadsNoLevel()
	{
		// No NewGame here, and the folder is fresh, so Slot1 is empty when Load Game opens it.
		host.Play("wait 1", "Space", "DownArrow", "Return");          // Load Game
		Assert.Equal("Slot1", HostScene.Selected.name);
		host.Play("Return", "wait 3");
		// The slot holds no save, so nothing is loaded from it: the game starts anew there instead.
		Assert.DoesNotContain(output, l => l.EndsWith("(additive)"));
		AtCheckpoint();
	}

	[Fact]
	public void MovingInTheMenuAndJumpingPlayTheirSounds()
	{
		host.Play("wait 1", "Space", "DownArrow");
		// A Unity object counts as true while it is alive. The check is that some source in the
		// menu's pool is alive, playing and has a clip.
		Assert.Contains(TeslaGUIManager.manager.GetComponent<AudioSourcePool>().pool, s => s && s.isPlaying && s.clip);
		host.Play("UpArrow", "Return", "Return", "wait 3");
		var sources = Player.player.GetComponent<AudioSourcePool>();
		// Before the jump no Player source is playing, so the next assert can only pass because of
		// the jump sound.
		Assert.DoesNotContain(sources.pool, s => s && s.isPlaying);
		host.Play("Space 0.1");
		Assert.Contains(sources.pool, s => s && s.isPlaying && s.clip);
	}

	[Fact]
	public void TheCreditsAndTheDemosEndReturnToTheMenu()
	{
		NewGame();
		// Loads the credits level directly, without playing to the end.
		Application.LoadLevel("999EndCredits");                       // the ordinary ending's last step
		host.Play("wait 1");
		Assert.Equal("The End", GameObject.Find("TheEnd").GetComponent<TextMesh>().text);
		host.Play("Space", "wait 2");                                  // any key
		var saved = SavedSlot();
		Assert.True(saved.gameComplete);
		Assert.Equal("NewGame", HostScene.Selected.name);
		Application.LoadLevel("EndDemo");                              // a demo build's end
		// Escape does not cut the demo screens short: after 30 s the level is still EndDemo, and
		// only the further 10 s bring the menu back.
		host.Play("Escape", "wait 30");
		Assert.Equal("EndDemo", Application.loadedLevelName);         // the screens run to their end first
		host.Play("wait 10");
		Assert.Equal("NewGame", HostScene.Selected.name);
	}

	static TeslaGUIButton Button(string name)
	{
		return GameObject.Find(name).GetComponent<TeslaGUIButton>();
	}

	static SettingsConfigState Settings()
	{
		SettingsConfigState state = null;
		SettingsConfig.Load(s => state = s);
		return state;
	}

	[Fact]
	public void TheMouseSelectsTheButtonItHoversAndAClickPressesIt()
	{
		host.Play("wait 1", "Space");
		// Places the mouse over the Options button by projecting its world position through the
		// menu camera. The 0.1 s frame lets the hover register before the click.
		Input.mousePosition = TeslaGUIManager.manager.menuCamera.WorldToScreenPoint(GameObject.Find("Options").transform.position);
		host.Run(0.1f);
		Assert.Equal("Options", HostScene.Selected.name);
		host.Play("Mouse0");
		// The click opens Options, whose first entry, Audio, becomes the selected button.
		Assert.Equal("Audio", HostScene.Selected.name);
	}

	[Fact]
	public void TheAudioMenuSetsTheFxAmbienceAndMusicVolumes()
	{
		host.Play("wait 1", "Space", "DownArrow", "DownArrow", "Return", "Return");   // Options, Audio
		foreach (var box in new[] { "FxVolume", "AmbienceVolume", "MusicVolume" })
		{
			// For each box in turn: step down to it, open it, lower it once and confirm. The
			// selection stays on the box.
			host.Play("DownArrow", "Return", "LeftArrow", "Return");
			Assert.Equal(box, HostScene.Selected.name);
		}
		var s = Settings();
		// The master volume stays at 100, and one LeftArrow leaves each of the three other volumes
		// at 95.
		Assert.Equal((100, 95, 95, 95), (s.volume, s.fxVolume, s.ambienceVolume, s.musicVolume));
	}

	[Fact]
	public void TheControlsRebindTheSecondColumnToggleTheSuitKeyAndReset()
	{
		// Path from the main menu: down twice to Options, open it, down twice to Controls, open
		// it.
		host.Play("wait 1", "Space", "DownArrow", "DownArrow", "Return", "DownArrow", "DownArrow", "Return");   // Options, Controls
		Assert.Equal("MoveLeft", HostScene.Selected.name);
		// RightArrow moves to the second column and Return starts the rebind. Holding J for 0.1 s
		// makes J the new key.
		host.Play("RightArrow", "Return", "J 0.1");
		Assert.Equal("J", HostScene.Text(Button("MoveLeftAlt")));
		Assert.Equal(ControllerSet.CustomSecond, TeslagradInput.currentControllerSet);
		Assert.True(Button("ResetAlt").objectsForResettable[0].activeSelf);
		// Fourteen presses reach ResetAlt. The comment on this line says SuitAlt is skipped
		// because it is blocked.
		for (int i = 0; i < 14; i++) host.Play("DownArrow");           // past SuitAlt (blocked: no toggle key in that column)
		Assert.Equal("ResetAlt", HostScene.Selected.name);
		host.Play("Return");
		Assert.Equal("None", HostScene.Text(Button("MoveLeftAlt")));
		Assert.Equal(ControllerSet.Standard, TeslagradInput.currentControllerSet);
		// The first column's suit toggle: the hold keys (PageDown, PageUp) replace the toggle key, and its Reset brings it back.
		host.Play("LeftArrow", "UpArrow", "Return");
		Assert.Equal("SuitToggle", HostScene.Selected.name);
		Assert.Equal(("None", "PageDown"), (HostScene.Text(Button("Suit")), HostScene.Text(Button("SuitPositive"))));
		Assert.True(Button("Suit").isBlocked);
		Assert.True(Button("SuitToggle").objectsForSuitTogglingMode[0].activeSelf);
		Assert.False(Button("SuitPositive").isBlocked);
		Assert.Equal(ControllerSet.CustomFirst, TeslagradInput.currentControllerSet);
		host.Play("DownArrow", "Return");                               // Reset
		Assert.Equal("DownArrow", HostScene.Text(Button("Suit")));
		Assert.False(Button("Suit").isBlocked);
		// Settings() reads the stored config, so this checks that the reset was saved, not only
		// shown.
		Assert.Equal(ControllerSet.Standard, Settings().controllerChoice);
	}

	[Fact]
	public void ANewGameOffersTheTimeMultiplierTheSettingsHaveUnlocked()
	{
		host.Play("wait 1", "Space");
		// Raised while the main menu is up, so the slot offers a time choice. Time1 is selected
		// first and one DownArrow picks the multiplier of 2.
		SettingsConfig.IncreaseMaxMultiplier();
		host.Play("Return", "Return");                                  // New Game, Slot1
		Assert.Equal("Time1", HostScene.Selected.name);
		host.Play("DownArrow", "Return", "wait 3");
		AtCheckpoint();
		var saved = SavedSlot();
		Assert.Equal(2, saved.timeMultiplier);
		// The chosen multiplier becomes the time scale of the running game.
		Assert.Equal(2, Time.timeScale);
	}

	[Fact]
	public void TheSlotShowsTheIconsOfTheGearItsGameHas()
	{
		NewGame();
		Player.player.haveGlove = Player.player.haveSuit = true;
		// Gear and end game are saved before the return to the menu, so the slot's icons are built
		// from the stored state.
		SavedGame.SaveGear(Player.player);
		SavedGame.SaveEndGame();
		host.Play("Escape", "DownArrow", "Return", "wait 2");           // pause, Main Menu
		foreach (var gear in new[] { "Glove", "Blink", "Suit", "Staff", "Crown" })
			Assert.Equal(gear != "Blink" && gear != "Staff", GameObject.Find("Slot1/" + gear + "IconAnchor").transform.childCount == 1);
	}
}
