using System;
using System.IO;
using UnityEngine;
using Xunit;

// The menu as the first scene holds it: camera (with Blur), mic, MenuPrefabLoader and the menu,
// a TeslaGUIManager with its buttons in their MenuSets. Kept in one method so that host/ can take it.
public static class MenuScene
{
	public class Menu
	{
		public GameObject root;
		public Transform selectorLight;
		/// <summary>
		/// Maps element names to the elements tests look up; a selection box is stored under its
		/// own name, while its Left/Right arrow buttons are not entered.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, TeslaGUIElement> e = new System.Collections.Generic.Dictionary<string, TeslaGUIElement>();
		public TextMesh optionsLabel;
	}

	// Builds the camera, mic and loader in the scene, and the menu (also the loader's pause menu
	// prefab). The returned menu is the scene's own, already alive.
	public static Menu Build()
	{
		var cam = new GameObject("Main Camera", typeof(Camera), typeof(Blur));
		cam.tag = "MainCamera";
		cam.GetComponent<Blur>().enabled = false;
		new GameObject("Mic", typeof(AudioListener), typeof(MicController));
		var loader = new GameObject("MenuPrefabLoader", typeof(MenuPrefabLoader)).GetComponent<MenuPrefabLoader>();
		// The first copy is passed to Engine.Prefab before being activated and becomes
		// loader.menuPrefab; the second copy is the one returned.
		var prefab = BuildMenu();
		Engine.Prefab(prefab.root);
		prefab.root.SetActive(true);
		loader.menuPrefab = prefab.root;
		var menu = BuildMenu();
		menu.root.SetActive(true);
		return menu;
	}

	static Menu BuildMenu()
	{
		var m = new Menu { root = new GameObject("Menu") };
		// The root stays inactive while children are added, so Unity does not wake their
		// components until Build activates it, after every field below is set.
		m.root.SetActive(false);
		var managerObject = Child(m.root, "Manager");
		managerObject.AddComponent<AudioSourcePool>();
		var manager = managerObject.AddComponent<TeslaGUIManager>();
		m.selectorLight = Child(m.root, "SelectorLight").transform;
		var buttons = m.root;
		manager.menuSceneParent = m.root;
		manager.selectorLight = m.selectorLight;
		manager.openAutomatically = true;

		// x and y are grid indices that Element also turns into positions; box puts the selection
		// box at x 0 and its two SelectionArrow buttons at x 20 and 21 on the same row.
		Action<string, MenuSet, int, int, ButtonFunction> button = (name, set, x, y, f) =>
			m.e[name] = Element<TeslaGUIButton>(buttons, name, set, x, y, f);
		Action<string, MenuSet, int, ButtonFunction> box = (name, set, y, f) => {
			var b = Element<TeslaGUISelectionBox>(buttons, name, set, 0, y, f);
			b.leftButton = Element<TeslaGUIButton>(buttons, name + "Left", set, 20, y, ButtonFunction.SelectionArrow);
			b.rightButton = Element<TeslaGUIButton>(buttons, name + "Right", set, 21, y, ButtonFunction.SelectionArrow);
			m.e[name] = b;
		};
		button("NewGame", MenuSet.MainSet, 0, 0, ButtonFunction.NewGame);
		button("LoadGame", MenuSet.MainSet, 0, 1, ButtonFunction.LoadGame);
		button("Options", MenuSet.MainSet, 0, 2, ButtonFunction.Options);
		button("Resume", MenuSet.InGameSet, 0, 0, ButtonFunction.Resume);
		button("MainMenu", MenuSet.InGameSet, 0, 1, ButtonFunction.GoToMainMenu);
		// Slot0 to Slot2 sit in rows 0 to 2, each with a slotNumber equal to its row.
		for (int i = 0; i < 3; i++) {
			button("Slot" + i, MenuSet.SlotSet, 0, i, ButtonFunction.SlotButton);
			((TeslaGUIButton)m.e["Slot" + i]).slotNumber = i;
		}
		button("Audio", MenuSet.OptionSet, 0, 0, ButtonFunction.AudioMenu);
		button("Graphics", MenuSet.OptionSet, 0, 1, ButtonFunction.GraphicsMenu);
		button("Controls", MenuSet.OptionSet, 0, 2, ButtonFunction.ControlsMenu);
		box("Language", MenuSet.OptionSet, 3, ButtonFunction.CustomLanguage);
		box("Volume", MenuSet.AudioSet, 0, ButtonFunction.TotalVolume);
		box("Resolution", MenuSet.GraphicSet, 0, ButtonFunction.ChangeResolution);
		button("FullScreen", MenuSet.GraphicSet, 0, 1, ButtonFunction.ToggleFullScreen);
		button("Light", MenuSet.GraphicSet, 0, 2, ButtonFunction.ChangeLightQuality);
		button("VSync", MenuSet.GraphicSet, 0, 3, ButtonFunction.ToggleVSync);
		button("Apply", MenuSet.GraphicSet, 0, 4, ButtonFunction.ApplyGraphicsSettings);
		// Jump sits at row 15 and Reset at row 16 directly below it, so one DownArrow from Jump
		// reaches Reset.
		button("Jump", MenuSet.ControlSet, 1, 15, ButtonFunction.ChangeKeyBinding);
		var jump = (TeslaGUIButton)m.e["Jump"];
		jump.inputFunc = InputType.Jump;
		jump.isFirstControllerOption = true;
		button("Reset", MenuSet.ControlSet, 1, 16, ButtonFunction.ResetControllerSet);
		((TeslaGUIButton)m.e["Reset"]).resetFirstControllerOption = true;
		// The 0 converts to ButtonFunction, but the function is only stored when the element is a
		// TeslaGUIButton.
		var plate = Element<TeslaGUIOther>(buttons, "KeyBindPlate", MenuSet.ControlSet, 5, 5, 0);
		plate.specialType = SpecialElement.KeyBindContainer;
		plate.isSelectable = false;

		// The label's Translator holds T.TRef.Options and writes into optionsLabel, which the
		// language test reads back as "Options" or "Innstillinger".
		var label = Child(m.e["Options"].gameObject, "Label");
		m.optionsLabel = label.AddComponent<TextMesh>();
		var translator = label.AddComponent<Translator>();
		translator.text = T.TRef.Options;
		translator.mesh = m.optionsLabel;
		return m;
	}

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static E Element<E>(GameObject parent, string name, MenuSet set, int x, int y, ButtonFunction f) where E : TeslaGUIElement
	{
		var go = Child(parent, name);
		// Grid to world: x gives 10 + 3x and y gives -2y. For example, Jump at (1, 15) lands at
		// (13, -30, 0) and a box's right arrow at x 21 lands at x 73.
		go.transform.position = new Vector3(10 + x * 3, -y * 2, 0);
		go.AddComponent<MeshRenderer>();
		var text = go.AddComponent<TextMesh>();
		var e = go.AddComponent<E>();
		e.belongsToSet = set;
		e.xIndex = x;
		e.yIndex = y;
		e.noAnimations = true;
		e.objectWithMainMesh = go;
		// Every array field gets an empty array rather than being left null.
		e.objectsToActivateFromScript = new GameObject[0];
		e.objectsForSuitTogglingMode = new GameObject[0];
		e.objectsForResettable = new GameObject[0];
		e.listeners = new TeslaGUIElementListener[0];
		e.indexExceptions = new TeslaGUIIndexExceptions[0];
		// as yields null for non-button types, which Unity's bool conversion treats as false, so
		// function and textContainer are only set on buttons.
		var b = e as TeslaGUIButton;
		if (b) {
			b.function = f;
			b.textContainer = text;
		}
		return e;
	}
}

public class MenuTests
{
	MenuScene.Menu menu;

	public MenuTests()
	{
		Engine.Reset();
		// Each test gets its own save directory, so settings saved by one test cannot change what
		// another reads.
		Application.persistentDataPath = Directory.CreateTempSubdirectory("menu").FullName;
		menu = MenuScene.Build();
		// The manager opens the menu by itself (openAutomatically); this wait lets that finish
		// before the first key.
		Engine.Seconds(0.5f);
	}

	static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		// The key is held two frames so the press is registered, then released and followed by 0.3
		// s so consecutive presses stay separate.
		Engine.Frames(2);
		Input.SetKey(key, false);
		Engine.Seconds(0.3f);
	}

	bool Selected(string name)
	{
		// The selector light rests at the element's position plus (0, -2, -4); for NewGame at (10,
		// 0, 0) that is (10, -2, -4). Unity's Vector3 == compares with a small tolerance.
		return menu.selectorLight.position == menu.e[name].transform.position + new Vector3(0, -2, -4);
	}

	string Text(string name)
	{
		return ((TeslaGUIButton)menu.e[name]).textContainer.text;
	}

	static SettingsConfigState Settings()
	{
		SettingsConfigState state = null;
		// Returns whatever the callback has set by the time Load returns, and null if it has not
		// been called yet.
		SettingsConfig.Load(s => state = s);
		return state;
	}

	// Selects the option screen's buttons from the main menu: Options is the third main button.
	void OpenOptions()
	{
		// From NewGame at row 0, two DownArrows reach Options at row 2.
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
	}

	[Fact]
	public void MainMenuOpensAndMovesByKey()
	{
		Assert.True(Selected("NewGame"));
		Press(KeyCode.DownArrow);
		Assert.True(Selected("LoadGame"));
		Press(KeyCode.UpArrow);
		Assert.True(Selected("NewGame"));
	}

	[Fact]
	public void NewGameAndLoadGameReachTheSlots()
	{
		Press(KeyCode.Return);
		Assert.True(Selected("Slot0"));
		// The save directory is new, so the first slot shows T.Empty.
		Assert.Equal(T.Empty, Text("Slot0"));
		Press(KeyCode.Escape);
		Assert.True(Selected("NewGame"));
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		Assert.True(Selected("Slot0"));
	}

	[Fact]
	public void VolumeChangesAndApplies()
	{
		OpenOptions();
		Press(KeyCode.Return);            // Audio
		Assert.Equal("Master:100", Text("Volume"));   // shown on entry
		Press(KeyCode.Return);            // into the volume box
		// Two LeftArrows take 100 to 90, so each step is 5; the listener volume follows as 90 /
		// 100 = 0.9.
		Press(KeyCode.LeftArrow);
		Press(KeyCode.LeftArrow);
		Press(KeyCode.Return);
		Assert.Equal(90, Settings().volume);
		Assert.Equal("Master:90", Text("Volume"));
		Assert.Equal(0.9f, AudioListener.volume, 3);
	}

	[Fact]
	public void GraphicsChangeAndApply()
	{
		OpenOptions();
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);            // Graphics
		Press(KeyCode.Return);            // into the resolution box
		Press(KeyCode.LeftArrow);
		Press(KeyCode.Return);
		// The box is expected to start on the last resolution, so one LeftArrow selects the
		// second-to-last.
		var wanted = Screen.resolutions[Screen.resolutions.Length - 2];
		Assert.Equal(wanted.width + " x " + wanted.height, Text("Resolution"));
		// Each pass moves one row down and toggles, covering rows 1 to 3; Apply is then one more
		// row down at row 4.
		foreach (var b in new[] { "FullScreen", "Light", "VSync" }) {
			Press(KeyCode.DownArrow);
			Press(KeyCode.Return);
		}
		Assert.Equal(T.Windowed, Text("FullScreen"));
		Assert.Equal(T.LightsBetter, Text("Light"));
		Assert.Equal(T.VSyncOn, Text("VSync"));
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);            // Apply
		Assert.Equal(wanted.width, Screen.width);
		Assert.False(Screen.fullScreen);
		Assert.Equal(0, QualitySettings.pixelLightCount);
		Assert.Equal(1, QualitySettings.vSyncCount);
		Assert.Equal(wanted.height, Settings().resolutionHeight);
	}

	[Fact]
	public void LanguageChangesTheTextAndStopsAtTheLast()
	{
		OpenOptions();
		Assert.Equal("Options", menu.optionsLabel.text);
		// From Audio at row 0, three DownArrows reach Language at row 3.
		for (int i = 0; i < 3; i++) Press(KeyCode.DownArrow);
		Press(KeyCode.Return);            // into the language box
		Press(KeyCode.RightArrow);
		Assert.Equal("Norsk", T.customLanguage);
		Assert.Equal("Norsk", Settings().customLanguage);
		Assert.Equal("Innstillinger", menu.optionsLabel.text);
		Assert.Equal("Norsk", Text("Language"));
		// Norsk is the last language, so stepping further reports false and RightArrow leaves it
		// unchanged.
		Assert.False(T.UseNext());        // past the last language: nothing changes
		Press(KeyCode.RightArrow);
		Assert.Equal("Norsk", T.customLanguage);
		Press(KeyCode.LeftArrow);
		Assert.Equal("Options", menu.optionsLabel.text);
	}

	[Fact]
	public void KeyIsReboundAndTheSetReset()
	{
		OpenOptions();
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);            // Controls
		Assert.True(TeslaGUIManager.manager.inControlsMenu);
		Assert.True(Selected("Jump"));
		// Space is bound (jump) and selects: while it is still held it is not taken as the new key.
		Input.SetKey(KeyCode.Space, true);
		Engine.Seconds(0.3f);
		Assert.Equal("Space", Text("Jump"));
		Input.SetKey(KeyCode.Space, false);
		Engine.Seconds(0.1f);
		Press(KeyCode.J);
		Assert.Equal("J", Text("Jump"));
		// Rebinding a key switches to the first custom controller set.
		Assert.Equal(ControllerSet.CustomFirst, TeslagradInput.currentControllerSet);
		Press(KeyCode.Escape);            // back saves the bindings
		Assert.Equal((int)KeyCode.J, TeslagradInput.activeKeyBindings[(int)InputType.Jump]);
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);            // Controls again
		// From Jump, one DownArrow selects Reset.
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);            // Reset
		Assert.Equal(ControllerSet.Standard, TeslagradInput.currentControllerSet);
		Assert.Equal(ControllerSet.Standard, Settings().controllerChoice);
		Assert.Equal("Space", Text("Jump"));
	}

	[Fact]
	public void PauseMenuPausesAndResumes()
	{
		// A looping source with AudioSourcePauser shows whether pausing stops the game's audio and
		// resuming restarts it.
		var sound = new GameObject("Sound", typeof(AudioSource), typeof(AudioSourcePauser)).GetComponent<AudioSource>();
		sound.clip = new AudioClip();
		sound.loop = true;
		sound.Play();
		var loader = MenuPrefabLoader.loader;
		// Destroying the menu switches the loader to its in-game state after a couple of frames.
		TeslaGUIManager.manager.DestroyMenu(0);   // as a started game does
		Engine.Frames(2);
		Assert.True(loader.inGame);
		Press(KeyCode.Escape);
		Assert.True(loader.menuActive);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Camera.main.GetComponent<Blur>().enabled);
		Assert.False(sound.isPlaying);
		// Resume is row 0 of the in-game set, so Return acts on it without any movement.
		Press(KeyCode.Return);            // Resume
		Assert.False(loader.menuActive);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Camera.main.GetComponent<Blur>().enabled);
		Assert.True(sound.isPlaying);
	}
}
