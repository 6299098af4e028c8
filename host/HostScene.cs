// The host's part of the first scene, "100 Menu Cutscene": what that scene would hold (the camera, the
// Intro with its menu prefab, the menu background, the IntroMenuTrigger with its opening level), the
// assets the game loads by path, and the level loader for Application.LoadLevel*.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class HostScene
{
	public const string Name = "100 Menu Cutscene";

	// The menu prefab: its root, selector light and elements by name.
	public class Menu
	{
		public GameObject root;
		public Transform selectorLight;
		public Dictionary<string, TeslaGUIElement> e = new Dictionary<string, TeslaGUIElement>();
	}

	// From a fresh engine state: provides the assets, sets the level loader (reporting each load to
	// print) and loads the first scene.
	public static void Start(Action<string> print)
	{
		AddAssets();
		Application.levelLoader = (name, additive) => {
			print("level loaded: " + name + (additive ? " (additive)" : ""));
			Load(name, additive);
		};
		Application.LoadLevel(Name);
	}

	// The project's physics step and script execution order, and the assets the game loads by path (Resources): the prefabs GameConfig
	// names, the Player's clips and the intro movie.
	public static void AddAssets()
	{
		Time.fixedDeltaTime = 1f / 150;            // the physics step the Player is tuned for (see Player.Awake)
		Engine.frameDelta = Time.fixedDeltaTime;   // one physics step per frame: a key held for a frame reaches physics
		Engine.executionOrder[typeof(AttractorProximity)] = -1;   // its register exists before an Attractor's Awake copies it
		Resources.Add("Prefabs/Player", HostLevel.BuildPlayerPrefab());
		Resources.Add("Prefabs/FadeScreen", Quad("FadeScreen").AddComponent<Fade>());
		Resources.Add("Prefabs/DeathScreen", Quad("DeathScreen").AddComponent<CameraScreen>());
		Resources.Add("Prefabs/LoadingSpinner", Quad("LoadingSpinner"));
		Resources.Add("Prefabs/ChargeImpact", Engine.Prefab("ChargeImpact", typeof(MeshRenderer), typeof(exSprite), typeof(exSpriteAnimation), typeof(ChargeImpact)));
		Resources.Add("Prefabs/Popup", Popup<Popup>());
		Resources.Add("Prefabs/OrbPopup", Popup<OrbPopup>());
		Resources.Add("Prefabs/PositiveRadioWave", Quad("PositiveRadioWave"));
		Resources.Add("Prefabs/NegativeRadioWave", Quad("NegativeRadioWave"));
		Resources.Add("Prefabs/SoldierParticles", Engine.Prefab("SoldierParticles"));
		Resources.Add("Standard/PlayerAnimationsConfig", PlayerClips());
		var movie = new MovieTexture { name = "Intro" };
		movie.audioClip.samples = 30 * movie.audioClip.frequency;   // a 30 s movie
		Resources.Add("Video/Intro", new Material { name = "Intro", mainTexture = movie });
	}

	// A popup prefab (Popup, OrbPopup) with its faded elements.
	static T Popup<T>() where T : Component
	{
		var popup = Engine.Prefab(typeof(T).Name, typeof(T)).GetComponent<T>();
		foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(PopupElement)))
		{
			var e = Engine.Prefab(f.Name, typeof(MeshRenderer), typeof(PopupElement)).GetComponent<PopupElement>();
			e.startAsZeroAlpha = true;
			e.transform.parent = popup.transform;
			f.SetValue(popup, e);
		}
		return popup;
	}

	// The Player's clips as PlayerAnimationsConfig holds them for each stage of gear, named as Player.Animation
	// names them: those that send the animation events AnimationHandler passes on to the Player (the rest is
	// missing art), and the ledge climb, which ends with the player standing above the ledge.
	static PlayerAnimationsConfig PlayerClips()
	{
		var config = ScriptableObject.CreateInstance<PlayerAnimationsConfig>();
		var stages = new[] { config.noEquipmentAnimations, config.gloveEquippedAnimations, config.bootsEquippedAnimations, config.suitEquippedAnimations, config.staffEquippedAnimations };
		var gear = new[] { "_none", "", "_boots", "_hood", "_staff" };
		for (int i = 0; i < stages.Length; i++)
			foreach (var side in i == 0 ? new[] { "" } : new[] { "_left", "_right" })
			{
				var s = gear[i] + side;
				stages[i].Add(Clip("air_launch" + s, 0.1f, Vector2.zero, "launch", 0.05f));
				stages[i].Add(Clip("climb_launch" + s, 0.2f, Vector2.zero, "wallLaunch", 0.1f));
				stages[i].Add(Clip("ledgegrab_climb" + s, 0.5f, new Vector2(0.35f, 0.8f)));
				foreach (var way in new[] { "Up", "Forward", "Down" })
					foreach (var punch in new[] { "punch_", "air_punch_" })
						stages[i].Add(Clip(punch + way.ToLower() + s, 0.3f, Vector2.zero, "punch" + way, 0.1f));
				foreach (var item in new[] { "glove", "boots", "hood", "staff", "crown" })
					stages[i].Add(Clip(item + "grab" + s, 0.5f, Vector2.zero, "removePickupObject", 0.3f));
			}
		return config;
	}

	// A clip of the Player's art: one frame of that many seconds (no picture) of a player-sized sprite centred at
	// `center` from the player's origin, sending its event (a method name) at a time.
	static exSpriteAnimClip Clip(string name, float seconds, Vector2 center, string method = null, float time = 0)
	{
		var atlas = ScriptableObject.CreateInstance<exAtlas>();
		atlas.elements = new[] { new exAtlas.Element { originalWidth = 10, originalHeight = 10, trimRect = new Rect(center.x + 4.75f, 4.25f - center.y, 0.5f, 1.5f) } };
		var clip = ScriptableObject.CreateInstance<exSpriteAnimClip>();
		clip.name = name;
		clip.frameInfos.Add(new exSpriteAnimClip.FrameInfo { atlas = atlas, index = 0, length = seconds });
		if (method != null) clip.eventInfos.Add(new exSpriteAnimClip.EventInfo { methodName = method, time = time });
		return clip;
	}

	// Application.LoadLevel*: the menu scene, the credits, the demo's end, or a plain level for any other name.
	public static void Load(string name, bool additive)
	{
		if (name == Name) BuildMenuScene();
		else if (name == "999EndCredits") HostLevel.BuildCredits();
		else if (name == "EndDemo") HostLevel.BuildEndDemo();
		else HostLevel.BuildLevel(name);
	}

	// The persistent sound bank: a blank clip for each persistent clip link of SoundConfig.
	public static void BuildSoundBank()
	{
		var links = SoundConfig.config.AllClipLinkRefs().Where(l => l.persistentInMemory).GroupBy(l => l.clipLinkPathId).Select(g => g.First()).ToArray();
		var go = new GameObject("PersistentSoundBank");
		go.SetActive(false);   // it wakes with its clips, as a scene's object does
		var bank = go.AddComponent<PersistentSoundBank>();
		bank.clipIDs = links.Select(l => l.clipLinkPathId).ToArray();
		bank.clips = links.Select(l => Resources.Load<AudioClip>(l.clipLinkPath)).ToArray();
		go.SetActive(true);
	}

	public static void BuildMenuScene()
	{
		var cam = new GameObject("Main Camera", typeof(Camera), typeof(Animation), typeof(Blur), typeof(CameraController));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 2, -20);
		cam.GetComponent<Blur>().enabled = false;
		var mic = new GameObject("Mic", typeof(AudioListener), typeof(MicController));
		mic.transform.parent = cam.transform;
		BuildSoundBank();

		var menu = BuildMenu();
		var intro = new GameObject("Intro", typeof(AudioSource)).AddComponent<Intro>();
		intro.audioSource = intro.GetComponent<AudioSource>();
		intro.planeRenderer = Child(intro.gameObject, "MoviePlane", Vector3.zero, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
		intro.menuPrefab = menu.root;

		new GameObject("110Background", typeof(MeshRenderer));
		Player.SetAnimations(PlayerAnimationsConfig.config.noEquipmentAnimations, new List<exSpriteAnimClip>());   // a new game's clips: no gear yet
		var trigger = new GameObject("IntroMenuTrigger").AddComponent<IntroMenuTrigger>();
		trigger.scene = HostLevel.BuildLevel(SceneIndexRegister.GetInternalName(0)).gameObject;
	}

	// The menu (a prefab: the Intro's menu and the pause menu): the TeslaGUIManager and its buttons in
	// their MenuSets, the selector light, the cover, the camera the mouse is read through (the menu's own, so
	// that it serves the pause menu too), and the MenuPrefabLoader prefab it makes, with the tower map.
	public static Menu BuildMenu()
	{
		var m = new Menu { root = new GameObject("Menu") };
		m.root.SetActive(false);
		var managerObject = Child(m.root, "Manager", Vector3.zero, typeof(AudioSourcePool));
		var manager = managerObject.AddComponent<TeslaGUIManager>();
		m.selectorLight = Child(m.root, "SelectorLight", Vector3.zero).transform;
		manager.menuSceneParent = m.root;
		manager.selectorLight = m.selectorLight;
		manager.depthAnchorObject = m.root.transform;
		manager.cover = Child(m.root, "Cover", new Vector3(0, 0, -5), typeof(MeshRenderer)).AddComponent<Fade>();
		manager.cover.startAsZeroAlpha = true;
		manager.mainMenuPlayerAnimationsConfig = PlayerAnimationsConfig.config;
		manager.menuCamera = Child(m.root, "MenuCamera", new Vector3(0, 2, -20), typeof(Camera)).GetComponent<Camera>();
		manager.gloveIconPrefab = Quad("GloveIcon");
		manager.blinkIconPrefab = Quad("BlinkIcon");
		manager.suitIconPrefab = Quad("SuitIcon");
		manager.staffIconPrefab = Quad("StaffIcon");
		manager.crownIconPrefab = Quad("CrownIcon");
		manager.openAutomatically = true;
		var loader = Engine.Prefab("MenuPrefabLoader", typeof(MenuPrefabLoader)).GetComponent<MenuPrefabLoader>();
		loader.menuPrefab = m.root;
		loader.mapPrefab = Engine.Prefab("Map", typeof(TeslaTowerMap));
		loader.overviewScenes = new int[0];
		loader.cameras = new Camera[0];
		manager.menuPrefabLoaderPrefab = loader;

		Func<string, MenuSet, int, int, ButtonFunction, T.TRef?, TeslaGUIButton> button = (name, set, x, y, f, text) =>
			(TeslaGUIButton)(m.e[name] = Element<TeslaGUIButton>(m, name, set, x, y, f, text));
		Action<string, MenuSet, int, ButtonFunction, T.TRef?> box = (name, set, y, f, text) => {
			var b = Element<TeslaGUISelectionBox>(m, name, set, 0, y, f, text);
			b.leftButton = Element<TeslaGUIButton>(m, name + "Left", set, 20, y, ButtonFunction.SelectionArrow, null);
			b.rightButton = Element<TeslaGUIButton>(m, name + "Right", set, 21, y, ButtonFunction.SelectionArrow, null);
			m.e[name] = b;
		};
		button("NewGame", MenuSet.MainSet, 0, 0, ButtonFunction.NewGame, T.TRef.NewGame);
		button("LoadGame", MenuSet.MainSet, 0, 1, ButtonFunction.LoadGame, T.TRef.LoadGame);
		button("Options", MenuSet.MainSet, 0, 2, ButtonFunction.Options, T.TRef.Options);
		button("Exit", MenuSet.MainSet, 0, 3, ButtonFunction.Exit, T.TRef.Exit);
		button("Resume", MenuSet.InGameSet, 0, 0, ButtonFunction.Resume, T.TRef.Resume);
		button("MainMenu", MenuSet.InGameSet, 0, 1, ButtonFunction.GoToMainMenu, T.TRef.MainMenu);
		for (int i = 1; i <= 3; i++) {   // slot 0 is no slot (SavedGame keeps it in memory only)
			var slot = button("Slot" + i, MenuSet.SlotSet, 0, i - 1, ButtonFunction.SlotButton, null);
			slot.slotNumber = i;
			var gear = new[] { "Glove", "Blink", "Suit", "Staff", "Crown" };
			for (int k = 0; k < gear.Length; k++) Child(slot.gameObject, gear[k] + "IconAnchor", new Vector3(2 + k, 0, 0));
		}
		for (int i = 1; i <= 3; i++)   // the time multipliers a new game can take (the settings unlock up to 3)
			button("Time" + i, MenuSet.TimeChooseSet, 0, i - 1, ButtonFunction.NewGameWithTimeMultiplier, null).timeMultiplier = i;
		button("OverWrite", MenuSet.OverWrite, 0, 0, ButtonFunction.OverWrite, T.TRef.Overwrite);
		button("OverWriteNo", MenuSet.OverWrite, 0, 1, ButtonFunction.Back, T.TRef.No);
		button("Audio", MenuSet.OptionSet, 0, 0, ButtonFunction.AudioMenu, T.TRef.Audio);
		button("Graphics", MenuSet.OptionSet, 0, 1, ButtonFunction.GraphicsMenu, T.TRef.Graphics);
		button("Controls", MenuSet.OptionSet, 0, 2, ButtonFunction.ControlsMenu, T.TRef.Controls);
		box("Language", MenuSet.OptionSet, 3, ButtonFunction.CustomLanguage, null);
		box("Volume", MenuSet.AudioSet, 0, ButtonFunction.TotalVolume, null);
		box("FxVolume", MenuSet.AudioSet, 1, ButtonFunction.FxVolume, null);
		box("AmbienceVolume", MenuSet.AudioSet, 2, ButtonFunction.AmbienceVolume, null);
		box("MusicVolume", MenuSet.AudioSet, 3, ButtonFunction.MusicVolume, null);
		box("Resolution", MenuSet.GraphicSet, 0, ButtonFunction.ChangeResolution, null);
		button("FullScreen", MenuSet.GraphicSet, 0, 1, ButtonFunction.ToggleFullScreen, null);
		button("Light", MenuSet.GraphicSet, 0, 2, ButtonFunction.ChangeLightQuality, null);
		button("VSync", MenuSet.GraphicSet, 0, 3, ButtonFunction.ToggleVSync, null);
		button("Apply", MenuSet.GraphicSet, 0, 4, ButtonFunction.ApplyGraphicsSettings, T.TRef.Apply);
		for (int c = 0; c < 2; c++) {   // the two columns of key bindings: the first option, and the second (Alt, slots 14 on)
			for (int i = 0; i < 14; i++) {
				var input = (InputType)(i + 14 * c);
				var key = button(input.ToString(), MenuSet.ControlSet, 1 + c, 15 + i, ButtonFunction.ChangeKeyBinding, null);
				key.inputFunc = input;
				key.isFirstControllerOption = c == 0;
				key.isSecondControllerOption = c == 1;
				if (i == 6) key.suitToggleMode = TeslaGUIElement.SuitToggleMode.OnlyWhenSuitToggling;       // Suit: the toggle key
				if (i >= 12) key.suitToggleMode = TeslaGUIElement.SuitToggleMode.OnlyWhenNotSuitToggling;   // SuitPositive/Negative: the hold keys
			}
			var alt = c == 0 ? "" : "Alt";
			var toggle = button("SuitToggle" + alt, MenuSet.ControlSet, 1 + c, 29, ButtonFunction.ChangeToggleCloakMode, null);
			toggle.inputFunc = (InputType)(6 + 14 * c);   // it shows the Suit key: None while the hold keys are used
			toggle.isFirstControllerOption = c == 0;
			toggle.isSecondControllerOption = c == 1;
			toggle.objectsForSuitTogglingMode = new[] { Child(toggle.gameObject, "HoldKeys", Vector3.zero) };
			var reset = button("Reset" + alt, MenuSet.ControlSet, 1 + c, 30, ButtonFunction.ResetControllerSet, null);
			reset.resetFirstControllerOption = c == 0;
			reset.resetSecondControllerOption = c == 1;
			reset.objectsForResettable = new[] { Child(reset.gameObject, "Resettable", Vector3.zero) };
		}
		var plate = Element<TeslaGUIOther>(m, "KeyBindPlate", MenuSet.ControlSet, 5, 5, 0, null);
		plate.specialType = SpecialElement.KeyBindContainer;
		plate.isSelectable = false;

		Engine.Prefab(m.root);
		m.root.SetActive(true);
		return m;
	}

	// The menu element that TeslaGUIManager has selected, and the text it shows.
	static readonly FieldInfo selected = typeof(TeslaGUIManager).GetField("currentlySelectedButton", BindingFlags.Instance | BindingFlags.NonPublic);
	public static TeslaGUIElement Selected
	{
		get { return TeslaGUIManager.manager ? (TeslaGUIElement)selected.GetValue(TeslaGUIManager.manager) : null; }
	}
	public static string Text(TeslaGUIElement e)
	{
		var b = e as TeslaGUIButton;
		return b && b.textContainer ? b.textContainer.text : "";
	}

	static GameObject Quad(string name)
	{
		return Engine.Prefab(name, typeof(MeshRenderer));
	}

	static GameObject Child(GameObject parent, string name, Vector3 at, params Type[] components)
	{
		var c = new GameObject(name);
		c.transform.parent = parent.transform;
		c.transform.localPosition = at;
		foreach (var t in components) c.AddComponent(t);
		return c;
	}

	static E Element<E>(Menu m, string name, MenuSet set, int x, int y, ButtonFunction f, T.TRef? text) where E : TeslaGUIElement
	{
		var go = Child(m.root, name, new Vector3(10 + x * 3, -y * 2, 0), typeof(MeshRenderer));
		var mesh = go.AddComponent<TextMesh>();
		var e = go.AddComponent<E>();
		e.belongsToSet = set;
		e.xIndex = x;
		e.yIndex = y;
		e.noAnimations = true;
		e.objectWithMainMesh = go;
		var b = e as TeslaGUIButton;
		if (b) {
			b.function = f;
			b.textContainer = mesh;
		}
		if (text.HasValue) {
			var t = go.AddComponent<Translator>();
			t.text = text.Value;
			t.mesh = mesh;
		}
		return e;
	}
}
