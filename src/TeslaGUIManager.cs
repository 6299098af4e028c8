/*
 * Runs a 3D main and pause menu: it gathers every menu element under one scene parent into per-set
 * lists, flips those sets in and out with staggered random delays, and moves a highlight by mouse
 * hit tests or by grid-index stepping from keys and pad. Each button's Function is invoked only
 * after allInputLocked is set, and each handler or a delayed callback must clear it again.
 * Handlers edit volume, resolution, language and key bindings through SettingsConfig. Choosing a
 * save slot fades out, loads the level additively, spawns the player and then destroys the menu.
 * Awake builds the lists, Start fills them and opens the menu, and Update polls input every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class TeslaGUIManager : MonoBehaviour
{

	/// <summary>
	/// Serializable holder with one material per controller face button, shoulder button, stick
	/// click and stick direction, assigned in the Inspector.
	/// </summary>
	[Serializable]
	public class PS3InputIcons
	{
		public Material crossIconMaterial;
		public Material circleIconMaterial;
		public Material squareIconMaterial;
		public Material triangleIconMaterial;
		public Material l1IconMaterial;
		public Material l2IconMaterial;
		public Material l3IconMaterial;
		public Material r1IconMaterial;
		public Material r2IconMaterial;
		public Material r3IconMaterial;
		public Material analogLeftIconMaterial;
		public Material analogRightIconMaterial;
		public Material analogDownIconMaterial;
		public Material analogUpIconMaterial;
	}
	
	/// <summary>
	/// Same layout as PS3InputIcons, one material per button and stick direction.
	/// </summary>
	[Serializable]
	public class PS4InputIcons
	{
		public Material crossIconMaterial;
		public Material circleIconMaterial;
		public Material squareIconMaterial;
		public Material triangleIconMaterial;
		public Material l1IconMaterial;
		public Material l2IconMaterial;
		public Material l3IconMaterial;
		public Material r1IconMaterial;
		public Material r2IconMaterial;
		public Material r3IconMaterial;
		public Material analogLeftIconMaterial;
		public Material analogRightIconMaterial;
		public Material analogDownIconMaterial;
		public Material analogUpIconMaterial;
	}

	/// <summary>
	/// Step direction for GetNextElementInDirection: Up lowers yIndex, Down raises it, Left lowers
	/// xIndex and Right raises it.
	/// </summary>
	public enum SelectDirection
	{
		Up,
		Down,
		Left,
		Right
	};

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is only non-null while a menu instance is
	/// alive.
	/// </summary>
	[System.NonSerialized]
	[HideInInspector]
	public static TeslaGUIManager manager;

	public Transform selectorLight;
	
	public GameObject menuSceneParent;
	[System.NonSerialized]
	public MenuPrefabLoader activeMenuLoader;
	public MenuPrefabLoader menuPrefabLoaderPrefab;
	/// <summary>
	/// Every TeslaGUIElement under menuSceneParent, collected once in Awake; PopulateLists and
	/// HideButtonSet(…, true) walk this array.
	/// </summary>
	private TeslaGUIElement[] allMenuElements;
	private Translator[] allTranslators;
	
	/// <summary>
	/// Bit 14 as a layer mask (value 16384); slot icons are put on layer 14 so they match it.
	/// </summary>
	[System.NonSerialized] public static readonly int GUIMASK = 1 << 14;
	
	/// <summary>
	/// Must be set before Start runs: PopulateLists picks the InGameSet or the MainSet elements for
	/// mainElements from it, and OpenMenu chooses between pausing time and showing the main set.
	/// </summary>
	[System.NonSerialized]
	public bool pausedGame = false;
	public Fade cover;
	
	public GameObject gloveIconPrefab;
	public GameObject blinkIconPrefab;
	public GameObject suitIconPrefab;
	public GameObject staffIconPrefab;
	public GameObject crownIconPrefab;
	
	public Transform depthAnchorObject;
	
	public bool openAutomatically = true;
	
	/// <summary>
	/// Tag passed to every TimeDelayFramework.AddWithId call in this class, so all of the menu's
	/// delayed callbacks share one id.
	/// </summary>
	public static readonly int timeDelayIdentifier = TimeDelayFramework.GetNextUniqueInt();
	public Transform spawnedControlButtonsParent;
	
	public PlayerAnimationsConfig mainMenuPlayerAnimationsConfig;
	
	private MenuSounds localSoundConfig;
	private SceneSounds sceneSounds;
	private AudioSourcePool audioSources;
	
	private bool canMouseOver = false;
	/// <summary>
	/// Start latched so a select or back key already held when the menu opens does nothing until it
	/// is released once.
	/// </summary>
	private bool selectButtonDown = true;
	private bool backButtonDown = true;
	
	/// <summary>
	/// Guards Update so JumpIntoGameMode runs once after the additive load finishes.
	/// </summary>
	private bool jumpingIntoGameMode = false;
	
	AsyncOperation loadingOp = null;
	private bool waitingForSceneLoad = false;
	private string[] scenes;
	
	private bool fading = false;
	
	private float lastFrameTime;
	
	/// <summary>
	/// Set by NewGame (false) and LoadGame (true); SlotButton reads it to decide between loading a
	/// save and starting a new game.
	/// </summary>
	private bool loadGame = false;
	private MenuSet activeButtonSet;
	private Vector3 mouseWorldPos;
	public Camera menuCamera;
	
	private System.Random rand = new System.Random();
	
	private TeslaGUIElement activeMouseOverButton;
	private TeslaGUIElement previousMouseOverButton;
	[HideInInspector]
	public TeslaGUIButton resumeGameButton;
	private TeslaGUIOther contCustomPlate;
	private TeslaGUIOther contStandardPlate;
	
	/// <summary>
	/// Elements currently shown; activeSelectionElements holds the subset that mouse and keys may
	/// select, and the two can differ in the controls menu and in selection-box mode.
	/// </summary>
	private TeslaGUIElement[] activeElements = new TeslaGUIElement[0];
	private Boo.Lang.List<TeslaGUIElement> activeSelectionElements;
	private Boo.Lang.List<TeslaGUIElement> blockableButtons;
	private TeslaGUIElement currentlySelectedButton;
	private ControllerSet previousControllerSet;
	private TeslaGUIControlsPane controlsPane;
	
	private Boo.Lang.List<TeslaGUIElement> mainElements;
	private Boo.Lang.List<TeslaGUIElement> slotElements;
	private Boo.Lang.List<TeslaGUIElement> optionElements;
	private Boo.Lang.List<TeslaGUIElement> controlElements;
	private Boo.Lang.List<TeslaGUIElement> timeChooseElements;
	private Boo.Lang.List<TeslaGUIElement> audioElements;
	private Boo.Lang.List<TeslaGUIElement> graphicsElements;
	private Boo.Lang.List<TeslaGUIElement> overWriteElements;
	private Boo.Lang.List<TeslaGUIElement> controlElementsConsole;
	
	private bool downButtonDown;
	private bool upButtonDown;
	private bool rightButtonDown;
	private bool leftButtonDown;
	
	private bool mouseButtonDown = false;
	
	private bool rightSelectionBoxButtonDown = false;
	private bool leftSelectionBoxButtonDown = false;
	private bool mousePushSelectionDown = false;
	
	private bool arrowButtonRightPressed = false;
	private bool arrowButtonLeftPressed = false;
	
	/// <summary>
	/// Selection list saved when a selection box takes over navigation; EndSelectionMode puts it
	/// back.
	/// </summary>
	private Boo.Lang.List<TeslaGUIElement> oldSelectionBoxTempElements;
	
	/// <summary>
	/// Index into Screen.resolutions on platforms where customResolutionsFeatured is true;
	/// elsewhere it can run past either end, and ApplyGraphicsSettings clamps it.
	/// </summary>
	private int currentResolution;
	private int currentLightLevel;
	private bool isFullScreen = true;
	private bool vSync;

	Vector3 mouseOldPos;
	
	private bool canInput = true;
	/// <summary>
	/// Starts true so nothing reacts before OpenMenu's 0.2 s delay clears it; Update only polls
	/// mouse and keys while this is false.
	/// </summary>
	private bool allInputLocked = true;
	
	private bool inSelectionBox;
	private TeslaGUISelectionBox activeSelectionBox;
	
	private string sceneToLoad = string.Empty;

	/// <summary>
	/// Two flags that must both be true before FadeOutAndDestroyWhenScenesReady starts: FadeIn sets
	/// canDestroySelf after its delay, JumpIntoGameMode sets willDestroySelf after spawning the
	/// player.
	/// </summary>
	private bool canDestroySelf;
	private bool willDestroySelf;
	
	/// <summary>
	/// True means no blink loop is running; ChangeKeyBindingLoop clears it to start blinking and
	/// EndEnterNewKeyBinding sets it to stop.
	/// </summary>
	private bool stopBlinkingKey = true;
	
	private int chosenButtonNumber;
	
	/// <summary>
	/// Working copy of both binding columns edited in the controls menu; Back saves it to
	/// SettingsConfig and to the gamepad mapping.
	/// </summary>
	private KeyBindings temporaryCustomKeybind;
	
	/// <summary>
	/// Axis codes that were already deflected when rebinding began, so a stick held at that moment
	/// is not taken as the new binding.
	/// </summary>
	private List<int> lockedAxises;

	/// <summary>
	/// Light-level label lookup: 0 gives the best label, 1 the better label, and any other index
	/// the good label.
	/// </summary>
	[System.Runtime.CompilerServices.IndexerName("lightLevelsText")]
	private string this[int index]
	{
		get { return index == 0 ? T.LightsBest
									: index == 1 ? T.LightsBetter
												 : T.LightsGood;
		}
	}
	
	/// <summary>
	/// False in the editor and on WiiU, Vita, PS3 and PS4 builds; only where it is true does the
	/// resolution index wrap and map to real Screen.resolutions entries.
	/// </summary>
	private static bool customResolutionsFeatured {
		get {
			return !(Application.isEditor || BuildConfig.hardwareMode == HardwareMode.WiiU || BuildConfig.hardwareMode == HardwareMode.Vita || BuildConfig.hardwareMode == HardwareMode.PS3 || BuildConfig.hardwareMode == HardwareMode.PS4);
		}
	}

	/// <summary>
	/// Order matters here: the element and translator arrays and the empty lists must exist before
	/// Start calls PopulateLists. Retain on the menu sound config is paired with Release in
	/// OnDestroy.
	/// </summary>
	public void Awake()
	{
		localSoundConfig = SoundConfig.config.menu;
		localSoundConfig.Retain();
		
		audioSources = GetComponent<AudioSourcePool>();

		// Creates a MenuPrefabLoader from the prefab only when no static loader exists yet, so
		// reopening the menu does not make duplicates.
		if (!MenuPrefabLoader.loader) Instantiate(menuPrefabLoaderPrefab);
		
		manager = this;
		allMenuElements = menuSceneParent.transform.GetComponentsInChildren<TeslaGUIElement>();
		allTranslators = menuSceneParent.transform.GetComponentsInChildren<Translator>();

		InitializeAssets();
		
		// Graphics settings are loaded and applied only when Steam.restarting is false.
		if (!Steam.restarting)
			InitializeGraphics();
		
		InitializeLanguage();
		InitializeLists();
	}
	
	public void InitializeAssets()
	{
		OrbRegister.Load();
	}
	
	/// <summary>
	/// Settings arrive through a callback; on PC or in the editor the stored width and height are
	/// matched to the nearest resolution index, and other platforms start at index 0. Graphics are
	/// applied only for the main menu, not when the menu opens over a paused game.
	/// </summary>
	public void InitializeGraphics()
	{
		Screen.showCursor = true;
		mouseOldPos = Input.mousePosition;

		SettingsConfig.Load(delegate(SettingsConfigState s) {
			// only overwrite resolution if we are not loading from another platform (Xbox, Ps3) where their user defined resolution isn't settled
			if (BuildConfig.hardwareMode == HardwareMode.PC || Application.isEditor) currentResolution = SettingsConfig.BestMatchingResolutionIndex(s.resolutionWidth, s.resolutionHeight);
			else currentResolution = 0;
			currentLightLevel = s.lightLevel;
			isFullScreen = s.isFullScreen;
			vSync = s.vSync;
			if (!pausedGame) SettingsConfig.ApplyGraphicsSettings();

			return;
		});
	}
	
	public void OnDestroy()
	{
		localSoundConfig.Release();
		manager = null;
	}
	
	public void InitializeLanguage()
	{
		SettingsConfig.Load(delegate(SettingsConfigState s) { T.customLanguage = s.customLanguage; });
	}

	/// <summary>
	/// Allocates the per-set lists once; PopulateLists only appends, so calling it twice would add
	/// every element twice.
	/// </summary>
	public void InitializeLists()
	{
		mainElements = new Boo.Lang.List<TeslaGUIElement>();
		slotElements = new Boo.Lang.List<TeslaGUIElement>();
		optionElements = new Boo.Lang.List<TeslaGUIElement>();
		controlElements = new Boo.Lang.List<TeslaGUIElement>();
		timeChooseElements = new Boo.Lang.List<TeslaGUIElement>();
		blockableButtons = new Boo.Lang.List<TeslaGUIElement>();
		activeSelectionElements = new Boo.Lang.List<TeslaGUIElement>();
		audioElements = new Boo.Lang.List<TeslaGUIElement>();
		graphicsElements = new Boo.Lang.List<TeslaGUIElement>();
		overWriteElements = new Boo.Lang.List<TeslaGUIElement>();
		controlElementsConsole = new Boo.Lang.List<TeslaGUIElement>();
	}
	
	/// <summary>
	/// Sorts each element into the list for its MenuSet and hides its meshes until a set flips in.
	/// Elements with a BuildSpecificObject whose terminal flag is set are skipped entirely.
	/// </summary>
	public void PopulateLists()
	{
		foreach (TeslaGUIElement button in allMenuElements)
		{
			var x = (BuildSpecificObject) button.GetComponent(typeof(BuildSpecificObject));
			var shouldShow = x == null || !x.terminal;
			
			button.SetMeshTo(false);
			
			if (shouldShow)
			{
				// InGameSet and MainSet share mainElements, and pausedGame decides which of the
				// two sets fills it.
				if (pausedGame && button.belongsToSet == MenuSet.InGameSet)
					mainElements.Add(button);
				else if (!pausedGame && button.belongsToSet == MenuSet.MainSet)
					mainElements.Add(button);
	
				if (button.belongsToSet == MenuSet.SlotSet)
					slotElements.Add(button);
				
				if (button.belongsToSet == MenuSet.OptionSet)
					optionElements.Add(button);
				if (button.belongsToSet == MenuSet.ControlSet || button.belongsToSet == MenuSet.ControlSetConsole)
				{
					if (button.belongsToSet == MenuSet.ControlSetConsole)
						controlElementsConsole.Add(button);
					else
						controlElements.Add(button);
						
					// Key-binding and cloak-toggle buttons go into blockableButtons so
					// SetKeyGreyOut can block them according to suit-toggle mode; the single
					// TeslaGUIControlsPane found here is kept as well.
					if (button is TeslaGUIButton)
					{
						var castButton = button as TeslaGUIButton;
						
						if (castButton.function == ButtonFunction.ChangeKeyBinding
							|| castButton.function == ButtonFunction.ChangeToggleCloakMode)
							blockableButtons.Add(button);
					}
					else if (button is TeslaGUIControlsPane)
					{
						controlsPane = button as TeslaGUIControlsPane;
					}
				}
	
				if (button.belongsToSet == MenuSet.TimeChooseSet)
					timeChooseElements.Add(button);
				if (button.belongsToSet == MenuSet.AudioSet)
					audioElements.Add(button);
				if (button.belongsToSet == MenuSet.GraphicSet)
					graphicsElements.Add(button);
				if (button.belongsToSet == MenuSet.OverWrite)
					overWriteElements.Add(button);
			}
		}
	}
	
	/// <summary>
	/// Runs after every Awake, so element lists are ready. It finds the resume button and the two
	/// control container plates, hides every non-main set, fills slot, graphics and audio labels,
	/// loads stored bindings, and opens the menu if openAutomatically is set.
	/// </summary>
	public void Start()
	{
		sceneSounds = transform.root.GetComponent<SceneSounds>();
		PopulateLists();
		
		foreach (TeslaGUIElement t in allMenuElements)
		{
			TeslaGUIButton b = t.GetComponent<TeslaGUIButton>();
			
			if (b && b.function == ButtonFunction.Resume)
				resumeGameButton = b;
			
			if (t.GetComponent<TeslaGUIOther>())
			{
				var g = t.GetComponent<TeslaGUIOther>();
				
				if (g.belongsToSet == MenuSet.ControlSet)
				{
					if (g.specialType == SpecialElement.KeyBindContainer)
						contCustomPlate = g;
					if (g.specialType == SpecialElement.StandardContainer)
						contStandardPlate = g;
				}
			}
			
			
		}
		
		HideKeyGreyOut();
		// With hideAll true the set argument is ignored and every element outside MainSet and
		// InGameSet flips out.
		HideButtonSet(MenuSet.SlotSet, true);
		PopulateSlotButtons();
		PopulateGraphicsButtons();
		PopulateAudioButtons();
		PopulateConsoleControlsButtons();
		
		LoadStoredKeybindings();
		
		if (openAutomatically) OpenMenu();
	}

	/// <summary>
	/// A paused game freezes time and shows the in-game set after a short random delay; the main
	/// menu keeps time running. After 0.2 s the current selection is highlighted and input unlocks.
	/// </summary>
	public void OpenMenu()
	{
		if (pausedGame)
		{
			Time.timeScale = 0;
			activeButtonSet = MenuSet.InGameSet;
			ShowDelayedMainSet();
		}
		else
		{
			Time.timeScale = 1;
			activeButtonSet = MenuSet.MainSet;
			ShowButtonSet(activeButtonSet);
		}
		
		SettingsConfig.ApplyOtherSettings();
		
		TimeDelayFramework.AddWithId(0.2f, timeDelayIdentifier, delegate {
			MouseOver(currentlySelectedButton, null);
			allInputLocked = false;
		});
	}
	
	/// <summary>
	/// NewGame and LoadGame both lead to the slot set; only the loadGame flag they set differs, and
	/// SlotButton acts on it.
	/// </summary>
	public void NewGame(TeslaGUIButton button)
	{
		loadGame = false;
		
		TeslaTowerMap.everShown = false;
		
		HideButtonSet(activeButtonSet, false);
		ShowButtonSet(MenuSet.SlotSet);
	}
	
	public void LoadGame(TeslaGUIButton button)
	{
		loadGame = true;
		HideButtonSet(activeButtonSet, false);
		ShowButtonSet(MenuSet.SlotSet);
	}
	
	public void Options(TeslaGUIButton button)
	{
		HideButtonSet(activeButtonSet, false);
		ShowButtonSet(MenuSet.OptionSet);
	}

	/// <summary>
	/// Loads the stored controller choice before building bind-button labels, then swaps to the
	/// controls set inside the same callback.
	/// </summary>
	public void ControlsMenu(TeslaGUIButton button)
	{
		SettingsConfig.Load(delegate(SettingsConfigState s) {
			TeslagradInput.ApplyControllerSet(s.controllerChoice);
			temporaryCustomKeybind = TeslagradInput.activeKeyBindings;
			PopulateBindButtons();
			
			HideButtonSet(activeButtonSet, false);
			ShowButtonSet(MenuSet.ControlSet);
		});
	}

	public void GraphicsMenu(TeslaGUIButton button)
	{
		HideButtonSet(activeButtonSet, false);
		ShowButtonSet(MenuSet.GraphicSet);
	}
	
	/// <summary>
	/// Arrow buttons beside a selection box are told apart by xIndex: 20 flags a left step and 21 a
	/// right step, and CheckKeyboardSelectionBox consumes the flag on its next pass.
	/// </summary>
	public void SelectionArrow(TeslaGUIButton button)
	{
		if (button.xIndex == 20) arrowButtonLeftPressed = true;
		else if (button.xIndex == 21) arrowButtonRightPressed = true;
	}
	
	public void TotalVolume(TeslaGUIButton button)
	{
		UseSelectionBox(button);
	}
	
	public void FxVolume(TeslaGUIButton button)
	{
		UseSelectionBox(button);
	}
	
	public void AmbienceVolume(TeslaGUIButton button)
	{
		UseSelectionBox (button);
	}
	
	public void MusicVolume(TeslaGUIButton button)
	{
		UseSelectionBox (button);
	}

	public void ChangeResolution(TeslaGUIButton button)
	{
		UseSelectionBox (button);
	}
	
	public void CustomLanguage(TeslaGUIButton button)
	{
		UseSelectionBox (button);
	}
	
	/// <summary>
	/// Toggles selection-box mode. Entering locks input, disables hover on the box, and after the
	/// SelectorsInn animation delay swaps the selection list to the box and its two arrows so only
	/// those react. A second call restores the box as the selection and leaves the mode.
	/// </summary>
	private void UseSelectionBox(TeslaGUIButton button)
	{
		if (inSelectionBox)
		{
			currentlySelectedButton = activeSelectionBox;
			EndSelectionMode();
		}
		else
		{
			allInputLocked = true;
			
			activeSelectionBox = button.GetComponent<TeslaGUISelectionBox>();
			activeSelectionBox.noMouseOver = true;
			
			float delay = activeSelectionBox.SelectorsInn();
			
			TimeDelayFramework.AddWithId(delay, timeDelayIdentifier, delegate {
				inSelectionBox = true;
				mousePushSelectionDown = true;
				
				oldSelectionBoxTempElements = activeSelectionElements;
				activeSelectionElements = new Boo.Lang.List<TeslaGUIElement>() { activeSelectionBox, activeSelectionBox.leftButton, activeSelectionBox.rightButton };
			});
		}
	}
	
	/// <summary>
	/// Refreshes text after a language change: active buttons, every Translator, and slot labels,
	/// which show the saved scene name for slot buttons that have no loading animator.
	/// </summary>
	public void RedoLanguage()
	{
		foreach (TeslaGUIButton t in ActiveButtons())
		{
			if (t) t.RedoLanguage();
		}
		
		for (int i = 0; i < allTranslators.Length; i++)
		{
			if (allTranslators[i]) allTranslators[i].RedoLanguage();
		}
		
		foreach (TeslaGUIElement t in slotElements)
		{
			if (t)
			{
				TeslaGUIButton b = t.GetComponent<TeslaGUIButton>();
				
				if (b && b.function == ButtonFunction.SlotButton && !b.loadingAnimator)
					b.textContainer.text = T.get_SceneName(b.savedGameState.sceneIndex);
			}
		}
	}
	
	/// <summary>
	/// Only flips the pending value and its label; nothing is applied until ApplyGraphicsSettings
	/// saves it.
	/// </summary>
	public void ToggleFullScreen(TeslaGUIButton button)
	{
		allInputLocked = false;
		
		isFullScreen = !isFullScreen;

		if (isFullScreen) button.textContainer.text = T.Fullscreen;
		else button.textContainer.text = T.Windowed;
	}

	public void AudioMenu(TeslaGUIButton button)
	{
		HideButtonSet(activeButtonSet, false);
		
		ShowButtonSet(MenuSet.AudioSet);
		PopulateAudioButtons();
	}
	
	/// <summary>
	/// In the editor the call only unlocks input so the menu stays usable.
	/// </summary>
	public void Exit(TeslaGUIButton button)
	{
		if (Application.isEditor)
		{
			allInputLocked = false;
		}
		else
		{
			Application.Quit();
		}
	}

	/// <summary>
	/// Only works in a paused game: the loader deactivates the menu and the whole parent object is
	/// destroyed.
	/// </summary>
	public void Resume(TeslaGUIButton button)
	{
		if (pausedGame)
		{
			activeMenuLoader.DeactivateMenu();
			Destroy(transform.parent.gameObject);
		}
	}
	
	/// <summary>
	/// Escape from gameplay resumes only from the top-level set; deeper sets are left to Back.
	/// </summary>
	public void EscapePushedInGame()
	{
		if (activeButtonSet == MenuSet.InGameSet || activeButtonSet == MenuSet.MainSet)
			Resume(null);
	}
	
	/// <summary>
	/// At the top level Back only unlocks input. Elsewhere it plays the back sound, saves bindings
	/// when leaving the controls set, then flips the current set out and the parent set from
	/// TeslaGUILookup in; input unlocks when that flip-in finishes.
	/// </summary>
	public void Back(TeslaGUIButton button)
	{
		if (activeButtonSet == MenuSet.MainSet || activeButtonSet == MenuSet.InGameSet)
		{
			allInputLocked = false;
		}
		else
		{
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.back, SoundPriority.Menu, sceneSounds);
			
			if (activeButtonSet == MenuSet.ControlSet)
			{
				// save to the configs
				SettingsConfig.SaveCustomControls(temporaryCustomKeybind.ToIntArray());
				
				TeslagradInput.ApplyControllerSet(TeslagradInput.currentControllerSet);
				
				// The custom mapping is stored under the first connected joystick's name and is
				// skipped when none is connected.
				var joystickNames = Input.GetJoystickNames();
				if (joystickNames.Length > 0)
					GamepadMapping.SaveCustomMapping(joystickNames[0], temporaryCustomKeybind.ToIntArray());
			}

			HideButtonSet(activeButtonSet, false);
			MenuSet newSet = TeslaGUILookup.GetParent(activeButtonSet);
			ShowButtonSet(newSet);
		}
	}
	
	public void ApplyGraphicsSettings(TeslaGUIButton button)
	{
		Resolution[] resolutions = Screen.resolutions;
		// currentResolution is clamped into Screen.resolutions here, since non-wrapping platforms
		// can run it below 0 or past the end.
		Resolution r = resolutions[Mathf.Clamp(currentResolution, 0, resolutions.Length - 1)];
		// Saves the pending width, height, fullscreen, light level and vSync values chosen on the
		// graphics page in one call.
		SettingsConfig.SaveGraphicsSettings(r.width, r.height, isFullScreen, currentLightLevel, vSync);
		
		allInputLocked = false;
		previousMouseOverButton = button;
		button.OnChange();
	}
	
	public void ApplyKeyBindingConsole(TeslaGUIButton button)
	{
		allInputLocked = false;
		previousMouseOverButton = button;
		Back(button);
	}

	/// <summary>
	/// Fades the screen and the cover, restores normal time, marks the game as not running and
	/// drops the map; the scene list is cleared and the menu level loaded after 0.5 s so the fade
	/// can start.
	/// </summary>
	public void GoToMainMenu(TeslaGUIButton button)
	{
		CameraController.FadeIn(1, 2, true);
		cover.FadeInn(2);
		
		Time.timeScale = 1;
		
		MenuPrefabLoader.loader.inGame = false;
		MenuPrefabLoader.loader.DestroyMap();
		
		TimeDelayFramework.AddWithId(0.5f, timeDelayIdentifier, delegate {
			Scene.allScenes.Clear();
			Application.LoadLevel("100 Menu Cutscene");
		});
	}
	
	public void ToggleVSync(TeslaGUIButton button)
	{
		vSync = !vSync;

		if (vSync) button.textContainer.text = T.VSyncOn;
		else button.textContainer.text = T.VSyncOff;
		
		allInputLocked = false;
	}
	
	/// <summary>
	/// Cycles 0 → 1 → 2 → 0; a value outside 0–2 stays unchanged but still shows the good label
	/// through the indexer.
	/// </summary>
	public void ChangeLightQuality(TeslaGUIButton button)
	{
		allInputLocked = false;
		
		if (currentLightLevel == 0) currentLightLevel = 1;
		else if (currentLightLevel == 1) currentLightLevel = 2;
		else if (currentLightLevel == 2) currentLightLevel = 0;

		button.textContainer.text = this[currentLightLevel];		
	}
	
	public void OverWrite(TeslaGUIButton button)
	{
		if (BuildConfig.demo)
		{
			SavedGame.NewGame(chosenButtonNumber);
			DemoStartGame();
		}
		else
		{
			DisplayTimeChooser();
		}
	}
	
	/// <summary>
	/// Case table: a slot still loading just unlocks input. Loading a slot that holds a save fades
	/// in and loads it. An empty slot starts a new game (immediately in demo builds, otherwise via
	/// the time chooser) whether loading or not. New game on an occupied slot shows the overwrite
	/// prompt.
	/// </summary>
	public void SlotButton(TeslaGUIButton button)
	{
		if (button.loadingAnimator)
		{
			allInputLocked = false;
			return;
		}
		
		HideButtonSet(activeButtonSet, false);
		
		chosenButtonNumber = button.slotNumber;

		// valid is true when the slot holds no save.
		bool valid = !button.validSaveSlot;

		if (loadGame && !valid)
		{
			allInputLocked = true;
			Screen.showCursor = false;
			
			FadeIn();

			return;
		}

		if (valid)
		{
			if (BuildConfig.demo)
			{
				SavedGame.NewGame(chosenButtonNumber);
				DemoStartGame();
				return;
			}

			DisplayTimeChooser();
		}
		else ShowButtonSet(MenuSet.OverWrite);
	}
	
	public void DemoStartGame() {
		allInputLocked = true;
		Screen.showCursor = false;
		
		FadeIn();
	}
	
	public void NewGameWithTimeMultiplier(TeslaGUIButton button)
	{
		Screen.showCursor = false;
		
		SavedGame.NewGame(button.slotNumber, button.timeMultiplier);
		
		IntroSequence();
		DestroyMenu(0.4f);
	}
	
	/// <summary>
	/// With a maximum time multiplier of 1 there is nothing to choose, so the intro starts at once
	/// and the menu is destroyed after 0.4 s; otherwise the time-choose set is shown.
	/// </summary>
	public void DisplayTimeChooser()
	{
		int timeMult = SettingsConfig.GetMaxTimeMultiplier();
		
		if (timeMult == 1)
		{
			allInputLocked = true;
			
			Time.timeScale = 1;
			
			IntroSequence();
			DestroyMenu(0.4f);
		}
		else
		{
			ShowButtonSet(MenuSet.TimeChooseSet);
		}
	}
	
	/// <summary>
	/// Creates the new save for chosenButtonNumber, flips out every non-main element and hands
	/// control to the intro trigger.
	/// </summary>
	public void IntroSequence()
	{
		Screen.showCursor = false;
		
		SavedGame.NewGame(chosenButtonNumber);
		HideButtonSet(activeButtonSet, true);
		IntroMenuTrigger.trigger.TriggerFromMenu();
	}

	/// <summary>
	/// Resets one binding column to defaults and refreshes only that column's labels. For the
	/// second column a stored gamepad mapping is used when GamepadMapping.Load reports one;
	/// otherwise standard bindings are used. The controller choice is saved and grey-out recomputed
	/// afterwards.
	/// </summary>
	public void ResetControllerSet(TeslaGUIButton button)
	{
		if (button.resetFirstControllerOption)
		{
			TeslagradInput.ResetFirstControllerOption();
			temporaryCustomKeybind.firstOption = TeslagradInput.standardKeyBindings;
			PopulateBindButtons(true, false);
		}
		else
		{
			TeslagradInput.ResetSecondControllerOption();
			if (!GamepadMapping.Load(delegate(int[] cc) {
				temporaryCustomKeybind.secondOption = new KeyBindings(cc);
			}))
				temporaryCustomKeybind.secondOption = TeslagradInput.standardKeyBindings;
			PopulateBindButtons(false, true);
		}
		TeslagradInput.TurnOffSuitToggleIfNecessary();
		SettingsConfig.SaveControlChoice((int) TeslagradInput.currentControllerSet);
		
		SetKeyGreyOut();
		allInputLocked = false;
	}

	public void ToggleCustomControllerSet(TeslaGUIButton button)
	{
		
	}

	/// <summary>
	/// Clears the blocked flag on every key-binding and cloak-toggle button so none start greyed
	/// out.
	/// </summary>
	public void HideKeyGreyOut()
	{
		foreach (TeslaGUIElement t in blockableButtons)
		{
			t.isBlocked = false;
			
		}
	}
	
	/// <summary>
	/// customFirst is true for Custom, CustomFirst and StandardAlt; customSecond for Custom and
	/// CustomSecond. Each blockable button is blocked by its suit-toggle mode and flagged as
	/// standard unless its column is custom; reset buttons show their extra objects only for a
	/// custom column.
	/// </summary>
	public void SetKeyGreyOut()
	{
		bool customFirst = TeslagradInput.currentControllerSet == ControllerSet.Custom ||
			TeslagradInput.currentControllerSet == ControllerSet.CustomFirst ||
			TeslagradInput.currentControllerSet == ControllerSet.StandardAlt;
		
		bool customSecond = TeslagradInput.currentControllerSet == ControllerSet.Custom ||
			TeslagradInput.currentControllerSet == ControllerSet.CustomSecond;
		
		foreach (TeslaGUIButton b in blockableButtons)
		{
			var suitToggling = TeslagradInput.IsUsingSuitToggle(temporaryCustomKeybind, b.isFirstControllerOption);
			
			if (b.suitToggleMode == TeslaGUIButton.SuitToggleMode.OnlyWhenSuitToggling)
				b.isBlocked = !suitToggling;
			else if (b.suitToggleMode == TeslaGUIButton.SuitToggleMode.OnlyWhenNotSuitToggling)
				b.isBlocked = suitToggling;
			else
				b.isBlocked = false;
			
			if ((customFirst && b.isFirstControllerOption)
				|| (customSecond && b.isSecondControllerOption))
				b.isStandardKeybind = false;
			else
				b.isStandardKeybind = true;
		}
		
		foreach (TeslaGUIElement e in controlElements)
		{
			if (e is TeslaGUIButton)
			{
				var but = e as TeslaGUIButton;
				
				if (but.function == ButtonFunction.ResetControllerSet)
				{
					if (but.resetFirstControllerOption)
					{
						foreach (GameObject g in but.objectsForResettable)
							g.SetActive(customFirst);
					}
					else if (but.resetSecondControllerOption)
					{
						foreach (GameObject g in but.objectsForResettable)
							g.SetActive(customSecond);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Flips each object's active state every 0.25 s until stopBlinkingKey is set; this uses
	/// TimeDelayFramework.Add without the menu's id.
	/// </summary>
	public void BlinkKeyChangeTint(TeslaGUIButton button)
	{
		if (!stopBlinkingKey)
		{
			foreach (GameObject g in button.objectsToActivateFromScript)
				g.SetActive(!g.activeSelf);
			
			TimeDelayFramework.Add(0.25f, delegate {
				BlinkKeyChangeTint(button);
			});
		}
	}
	
	/// <summary>
	/// Flips suit-toggle mode for the pressed button's column and re-blocks every control button in
	/// that column. It then marks that column custom: e.g. Standard plus a second-column change
	/// becomes CustomSecond, and a later first-column change turns that into Custom.
	/// </summary>
	public void ChangeToggleCloakMode(TeslaGUIButton button)
	{
		allInputLocked = false;
		var controllerOption = button.isFirstControllerOption;
		
		var suitToggle = !TeslagradInput.IsUsingSuitToggle(temporaryCustomKeybind, controllerOption);
		TeslagradInput.UseSuitToggle(temporaryCustomKeybind, controllerOption, suitToggle);
		
		foreach (TeslaGUIElement t in allMenuElements)
		{
			if (t.belongsToSet == MenuSet.ControlSet && t is TeslaGUIButton)
			{
				// The button parameter is reused as the loop variable, so after this loop it no
				// longer refers to the pressed button.
				button = t as TeslaGUIButton;
				if (controllerOption == button.isFirstControllerOption)
				{
					if (button.suitToggleMode == TeslaGUIButton.SuitToggleMode.OnlyWhenSuitToggling)
						button.isBlocked = !suitToggle;
					else if (button.suitToggleMode == TeslaGUIButton.SuitToggleMode.OnlyWhenNotSuitToggling)
						button.isBlocked = suitToggle;
				}
			}
		}
		
		// only change if using standard or isFirstController and currently being on standard, and vice versa
		var changed = false;
		if (controllerOption)
		{
			if (TeslagradInput.currentControllerSet == ControllerSet.CustomSecond)
			{
				TeslagradInput.currentControllerSet = ControllerSet.Custom;
				changed = true;
			}
			else if (TeslagradInput.currentControllerSet == ControllerSet.Standard ||
				     TeslagradInput.currentControllerSet == ControllerSet.StandardAlt)
			{
				TeslagradInput.currentControllerSet = ControllerSet.CustomFirst;
				changed = true;
			}
		}
		else
		{
			if (TeslagradInput.currentControllerSet == ControllerSet.CustomFirst ||
				TeslagradInput.currentControllerSet == ControllerSet.StandardAlt)
			{
				TeslagradInput.currentControllerSet = ControllerSet.Custom;
				changed = true;
			}
			else if (TeslagradInput.currentControllerSet == ControllerSet.Standard)
			{
				TeslagradInput.currentControllerSet = ControllerSet.CustomSecond;
				changed = true;
			}
		}
		
		if (changed) SettingsConfig.SaveControlChoice((int) TeslagradInput.currentControllerSet);
		
		PopulateBindButtons();
		SetKeyGreyOut();
	}


	/// <summary>
	/// Uses the same controller-set transitions as ChangeToggleCloakMode before capture starts; the
	/// choice is saved and grey-out redone only when the set changed. LockAxises must run before
	/// the capture loop so sticks held now are ignored.
	/// </summary>
	public void ChangeKeyBinding(TeslaGUIButton button)
	{
		bool changed = false;
		if (button.isFirstControllerOption) {
			if (TeslagradInput.currentControllerSet == ControllerSet.Standard ||
				TeslagradInput.currentControllerSet == ControllerSet.StandardAlt) {
				TeslagradInput.currentControllerSet = ControllerSet.CustomFirst;
				changed = true;
			}
			else if (TeslagradInput.currentControllerSet == ControllerSet.CustomSecond) {
				TeslagradInput.currentControllerSet = ControllerSet.Custom;
				changed = true;
			}
		}
		else if (button.isSecondControllerOption) {
			if (TeslagradInput.currentControllerSet == ControllerSet.Standard) {
				TeslagradInput.currentControllerSet = ControllerSet.CustomSecond;
				changed = true;
			}
			else if (TeslagradInput.currentControllerSet == ControllerSet.CustomFirst ||
						TeslagradInput.currentControllerSet == ControllerSet.StandardAlt) {
				TeslagradInput.currentControllerSet = ControllerSet.Custom;
				changed = true;
			}
		}
		
		if (changed)
		{
			SettingsConfig.SaveControlChoice((int) TeslagradInput.currentControllerSet);
			SetKeyGreyOut();
		}

		LockAxises();
		ChangeKeyBindingLoop(button);
	}

	/// <summary>
	/// Records every stick axis read beyond ±0.5. Its code is the number after the axis name's
	/// first three characters times two, plus one when negative, plus 7000: an axis numbered 4
	/// pushed negative gives 4*2+1+7000 = 7009.
	/// </summary>
	public void LockAxises()
	{
		lockedAxises = new List<int>();
		
		foreach (string j in TeslagradInput.joysticks)
		{
			var val = Input.GetAxis(j);
			if (val >= -0.5f && val <= 0.5f) continue;

			var jay = int.Parse(j.Remove(0, 3)) * 2;
			if (val < -0.5f) jay += 1;

			jay += 7000;
			
			lockedAxises.Add(jay);
		}
	}
	
	/// <summary>
	/// Polls every 0.05 s until a key or axis is found. Every mapable key is scanned and the last
	/// held one wins; the first unlocked axis beyond ±0.5 wins and takes priority over a key.
	/// Capture also waits until the select key that opened it is released.
	/// </summary>
	public void ChangeKeyBindingLoop(TeslaGUIButton button)
	{
		if (stopBlinkingKey)
		{
			stopBlinkingKey = false;
			BlinkKeyChangeTint(button);
		}

		allInputLocked = true;

		KeyCode code = 0;
		string name = "None";
		bool foundKeyCode = false;

		int axisCode = 0;
		string axisName = string.Empty;
        bool foundAxisCode = false;

        foreach (KeyCode k in TeslagradInput.MapableKeyCode())
        {
            if (Input.GetKey(k)) {
                foundKeyCode = true;
                code = k;
                name = KeyCodeName(k);
            }
        }
		
		foreach (string j in TeslagradInput.joysticks)
		{
			var val = Input.GetAxis(j);
			
			if (val == 0) continue;

			var jay = int.Parse(j.Remove(0, 3)) * 2;
			if (val < -0.5f) jay += 1;

			jay += 7000;
			if (val < -0.5f || val > 0.5f)
			{
				if (lockedAxises.Contains(jay)) continue; // dont use locked axises
				foundAxisCode = true;
				axisCode = jay;
				axisName = AxisName(j, val > 0.5f);
				break;
			}
			else
				lockedAxises.Remove(jay); // remove when not used
		}
		
		if (!foundKeyCode && !foundAxisCode || selectButtonDown)
		{
			if (selectButtonDown && !SelectInputDown())
				selectButtonDown = false;
			
			TimeDelayFramework.AddWithId(0.05f, timeDelayIdentifier, delegate {
				ChangeKeyBindingLoop(button);
			});
		}
		else
		{
			EndEnterNewKeyBinding();
			
			if (foundAxisCode)
			{
				SetBindButtonName(button, axisName);
				// Stores the captured code in the working binding at the button's input-function
				// index; nothing is saved until Back leaves the controls set.
				temporaryCustomKeybind[(int)button.inputFunc] = axisCode;
			}
			else
			{
				SetBindButtonName(button, name);
				temporaryCustomKeybind[(int)button.inputFunc] = (int)code;
			}
		}
	}
	
	public void SetBindButtonName(TeslaGUIButton b, string text)
	{
		b.textContainer.text = text;
	}
	
	public void EndEnterNewKeyBinding()
	{
		allInputLocked = false;
		stopBlinkingKey = true;
		
		ResetMenuSelectKeyDown();
	}
	
	/// <summary>
	/// Latches every menu key as held so the key used for binding does not also move or select in
	/// the menu on the next frame; each latch clears once its key is seen released.
	/// </summary>
	public void ResetMenuSelectKeyDown()
	{
		upButtonDown = true;
		downButtonDown = true;
		leftButtonDown = true;
		rightButtonDown = true;
		selectButtonDown = true;
		backButtonDown = true;
	}
	
	/// <summary>
	/// Escape counts only on its press frame, while the Menu input is read as held.
	/// </summary>
	public bool BackInputDown() {
		return Input.GetKeyDown(KeyCode.Escape) || TeslagradInput.GetKey(InputType.Menu);
	}
	
	/// <summary>
	/// Held state, not press edge; callers pair it with selectButtonDown to act once per press.
	/// </summary>
	public bool SelectInputDown() {
		var jump = false;
		
		jump = TeslagradInput.GetKey(InputType.Jump);

		return Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter) || jump;
	}
	
	/// <summary>
	/// Builds a label from the axis name: the text after its first three characters, " A", the
	/// fourth character, then "+" or "-". A name ending in "4" pushed positive gives "4 A4+".
	/// </summary>
	public static string AxisName(string axis, bool isPositive) {
		string ret = axis.Remove(0, 3) + " A" + axis[3];
	
		if (!isPositive)
			return ret + "-";
		else
			return ret + "+";
	}
	
	/// <summary>
	/// Shortens joystick key names: Joystick1Button5 gives "Joy1 B5" (character 8 is the pad
	/// number, text from 15 the button), and JoystickButton5 gives "Joy B5" (text from 14). Other
	/// keys keep their name with the first letter upper-cased.
	/// </summary>
	public static string KeyCodeName(KeyCode code)
	{
		var name = code.ToString();
		name = char.ToUpper(name[0]) + name.Substring(1);
		
		if (KeyCode.Joystick1Button0 <= code && code <= KeyCode.Joystick4Button19) {
			var joystickNumber = name[8];
			var remainder = name.Substring(15);
			return "Joy" + joystickNumber + " B" + remainder;
		}
		else if (name.StartsWith("Joystick")) {
			var remainder = name.Substring(14);
			return "Joy B" + remainder;
		}
			
		return name;
	}

	public string GetControllerButtonText()
	{
		string controllerType = null;
		
		if (TeslagradInput.currentControllerSet == ControllerSet.Standard) controllerType = T.Standard;
		else if (TeslagradInput.currentControllerSet == ControllerSet.StandardAlt) controllerType = T.StandardAlt;
		else controllerType = T.Custom;
		
		return controllerType;
	}
	
	/// <summary>
	/// The bindings are delivered through the callback into temporaryCustomKeybind; the returned
	/// value is always default(KeyBindings). When the second column is still standard, a mapping
	/// stored for the first joystick's name replaces it.
	/// </summary>
	public KeyBindings LoadStoredKeybindings()
	{
		SettingsConfig.GetKeyBindings(delegate(int[] v) {
			temporaryCustomKeybind = new KeyBindings(v);
			
			if (TeslagradInput.currentControllerSet == ControllerSet.Standard ||
			    TeslagradInput.currentControllerSet == ControllerSet.StandardAlt ||
			    TeslagradInput.currentControllerSet == ControllerSet.CustomFirst)
			{
				var joystickNames = Input.GetJoystickNames();
				if (joystickNames.Length > 0)
					GamepadMapping.LoadByGamepadName(joystickNames[0], delegate(int[] cc) {
						temporaryCustomKeybind.secondOption = new KeyBindings(cc);
					});
			}
		});
		return default(KeyBindings);
	}

	public bool inControlsMenu
	{
		get { return activeButtonSet == MenuSet.ControlSet || activeButtonSet == MenuSet.ControlSetConsole; }
	}

	/// <summary>
	/// Records the set, flips its elements in and picks the starting selection. The controls set is
	/// special: all selectable elements are selectable at once, but the container plates are left
	/// out of the first flip and the custom plate flips in after a random 0–0.19 s delay, followed
	/// by grey-out.
	/// </summary>
	public void ShowButtonSet(MenuSet bSet)
	{
		activeButtonSet = bSet;
		
		if (bSet == MenuSet.MainSet || bSet == MenuSet.InGameSet) FlipTheseIn(mainElements, true);
		else if (bSet == MenuSet.SlotSet) FlipTheseIn(slotElements, true);
		else if (bSet == MenuSet.OptionSet) FlipTheseIn(optionElements, true);
		else if (bSet == MenuSet.ControlSet) {
			activeElements = controlElements.ToArray();
			
			activeSelectionElements.Clear();
			
			foreach (TeslaGUIElement button in activeElements)
			{
				if (button.isSelectable)
				{
					activeSelectionElements.Add(button);
				}
			}

			Boo.Lang.List<TeslaGUIElement> filtered = new Boo.Lang.List<TeslaGUIElement>();

			foreach (TeslaGUIElement button in activeElements)
			{
				var addButton = true;
				
				// the container plates are flipped in after the rest of the controls
				var cont = button.GetComponent<TeslaGUIOther>();
				if (cont)
				{
					if (cont.specialType == SpecialElement.KeyBindContainer ||
						cont.specialType == SpecialElement.StandardContainer)
						addButton = false;
				}
				
				if (addButton) {
					filtered.Add(button);
				}
			}
			
			FlipTheseIn(filtered, false);
			
			TimeDelayFramework.AddWithId(rand.Next(0, 20) / 100f, timeDelayIdentifier, delegate {
				contCustomPlate.OnFlipIn();
				SetMeshTo(contCustomPlate, true);
				SetKeyGreyOut();
			});
		}
		else if (bSet == MenuSet.TimeChooseSet) FlipTheseIn(timeChooseElements, true);
		else if (bSet == MenuSet.AudioSet) FlipTheseIn(audioElements, true);
		else if (bSet == MenuSet.GraphicSet) {
			PopulateGraphicsButtons();
			FlipTheseIn(graphicsElements, true);
		}
		else if (bSet == MenuSet.OverWrite) FlipTheseIn(overWriteElements, true);
		else if (bSet == MenuSet.ControlSetConsole) FlipTheseIn(controlElementsConsole, true);
		
		// Start positions: (1,15) in the controls set, (0,7) in the console controls set, (0,0)
		// elsewhere; if that index is missing, the first element found stepping down from (0,0) is
		// used.
		if (bSet == MenuSet.ControlSet) currentlySelectedButton = GetElementWithIndex(1, 15);
		else if (bSet == MenuSet.ControlSetConsole) currentlySelectedButton = GetElementWithIndex(0, 7);
		else currentlySelectedButton = GetElementWithIndex(0, 0);
		
		if (!currentlySelectedButton) currentlySelectedButton = GetNextElementInDirection(SelectDirection.Down, null);
		if (!currentlySelectedButton) Debug.LogError("Something has gone seriously wrong");
		
		previousMouseOverButton = currentlySelectedButton;
		MouseOver(currentlySelectedButton, previousMouseOverButton);
		
		activeSelectionElements.Remove(null);
		return;
	}
				
	/// <summary>
	/// Gives each element a random 0–0.19 s start delay and unlocks input once the slowest one
	/// finishes: animation lengths 0.3 s with delays 0.05 and 0.17 unlock at 0.47 s. With
	/// addAllToSelection false the active and selectable lists are left as the caller set them.
	/// </summary>
	public void FlipTheseIn(Boo.Lang.List<TeslaGUIElement> elements, bool addAllToSelection) {
		if (addAllToSelection) {
			activeElements = elements.ToArray();
			
			activeSelectionElements.Clear();
			
			foreach (TeslaGUIElement button in elements)
			{
				if (button.isSelectable)
				{
					activeSelectionElements.Add(button);
				}
			}
		}
		
		float maxDelay = 0;
		
		foreach (TeslaGUIElement t in elements)
		{
			float delay = rand.Next(0, 20) / 100f;
			float total = t.GetFlipInAnimLength() + delay;
			
			if (total > maxDelay) maxDelay = total;
			
			TimeDelayFramework.AddWithId(delay, timeDelayIdentifier, delegate {
				t.OnFlipIn();
			});
		}
		
		TimeDelayFramework.AddWithId(maxDelay, timeDelayIdentifier, delegate {
			allInputLocked = false;
		});
	}
	
	public void ShowDelayedMainSet()
	{
		TimeDelayFramework.AddWithId(rand.Next(10) / 100f, timeDelayIdentifier, delegate {
			ShowButtonSet(activeButtonSet);
		});
	}
	
	/// <summary>
	/// Sets that share a list are handled together: MainSet and InGameSet both flip out
	/// mainElements.
	/// </summary>
	public void HideButtonSet(MenuSet bSet, bool hideAll) {
		if (hideAll) {
			foreach (TeslaGUIElement button in allMenuElements)
			{
				if (button.belongsToSet != MenuSet.MainSet
					&& button.belongsToSet != MenuSet.InGameSet
					&& button)
					button.OnFlipOut(true);
			}
		}
		else if (bSet == MenuSet.MainSet || bSet == MenuSet.InGameSet) {
			foreach (TeslaGUIElement button in mainElements)
			{
				button.OnFlipOut(false);
			}
		}
		else if (bSet == MenuSet.SlotSet) {
			foreach (TeslaGUIElement button in slotElements)
			{
				button.OnFlipOut(false);
			}
		}
		else if (bSet == MenuSet.OptionSet) {
			foreach (TeslaGUIElement button in optionElements)
			{
				button.OnFlipOut(false);
			}
		}
		else if (bSet == MenuSet.ControlSet) {
			foreach (TeslaGUIElement button in controlElements)
			{
				button.OnFlipOut(false);
			}
		}
		else if (bSet == MenuSet.AudioSet) {
			foreach (TeslaGUIElement button in audioElements)
			{
				button.OnFlipOut(false);
			}
		}
		else if (bSet == MenuSet.GraphicSet) {
			foreach (TeslaGUIElement button in graphicsElements)
			{
				button.OnFlipOut(false);
			}
		}
		else if (bSet == MenuSet.OverWrite) {
			foreach (TeslaGUIElement button in overWriteElements)
			{
				button.OnFlipOut(false);
			}
		}
		else if (bSet == MenuSet.TimeChooseSet) {
			foreach (TeslaGUIElement button in timeChooseElements)
			{
				button.OnFlipOut(false);
			}
		}
		else if (bSet == MenuSet.ControlSetConsole) {
			foreach (TeslaGUIElement button in controlElementsConsole)
			{
				button.OnFlipOut(false);
			}
		}
	}
	
	/// <summary>
	/// Maps the mouse point into the button mesh's local space and accepts it inside a square of
	/// half-width 0.6, i.e. the unit quad enlarged by 20 percent.
	/// </summary>
	public bool PointOnButton(Vector3 mouseWorldPos, GameObject incGameObject) {
		Vector3 mouseTranslated = incGameObject.transform.InverseTransformPoint(mouseWorldPos);
		
		return Mathf.Max(Mathf.Abs(mouseTranslated.x), Mathf.Abs(mouseTranslated.y)) <= 0.5f * 1.2f;
	}
	
	public void SetMeshTo(TeslaGUIElement button, bool turnOn)
	{
		SetMeshTo(button.gameObject, turnOn);
	}
	
	public void SetMeshTo(GameObject button, bool turnOn)
	{
		MeshRenderer[] meshRenderers = button.gameObject.transform.GetComponentsInChildren<MeshRenderer>();
		
		
		if (turnOn)
		{
			foreach (MeshRenderer r in meshRenderers)
			{
				r.enabled = true;
			}
		}
		else
		{
			foreach (MeshRenderer m in meshRenderers)
			{
				m.enabled = false;
			}
		}
	}
	
	public void CanMouseOverController(bool turnOn)
	{
		if (turnOn)
			canMouseOver = true;
		else
			canMouseOver = false;
	}
	
	/// <summary>
	/// Starts the game transition: the main-menu ambience fades, screen and cover fade, and after
	/// 1.5 s the chosen slot's level begins loading and canDestroySelf is set.
	/// </summary>
	public void FadeIn()
	{
		AmbienceController.Command(new AmbienceTriggerCommand() {
		   controllerIndex = AmbienceControllerIndex.MainMenu,
		   name = "", volume = 0, priority = AmbiencePriority.Low,
		   fadeInTime = 1.5f, cancelFadeOutTime = 1.5f, duration = 0, onlyOnce = false
		});

		cover.FadeInn(2);
		CameraController.FadeIn(2, 2, true);

		TimeDelayFramework.AddWithId(1.5f, timeDelayIdentifier, delegate {
			LoadLevel(chosenButtonNumber);
			canDestroySelf = true;
		});
	}

	/// <summary>
	/// After the wait the loader switches to in-game state and the menu scene parent is destroyed
	/// if it still exists.
	/// </summary>
	public void DestroyMenu(float waitFor)
	{
		TimeDelayFramework.AddWithId(waitFor, timeDelayIdentifier, delegate {
			MenuPrefabLoader.loader.InGameActive();
			
			if (menuSceneParent) Destroy(menuSceneParent);
		});
	}

	/// <summary>
	/// Mouse and keyboard are polled only when input is unlocked; in selection-box mode input is
	/// locked and the box's own handler runs instead.
	/// </summary>
	public void Update()
	{
		if (!allInputLocked)
		{
			CheckMouse();
			CheckKeyboard();
		}
		else if (inSelectionBox)
		{
			CheckKeyboardSelectionBox();
		}
		
		// After the additive load, the scene whose object name equals sceneToLoad is found in
		// Scene.allScenes and the player is placed in it once.
		if (loadingOp != null && loadingOp.isDone && !jumpingIntoGameMode) {
			foreach (Scene s in Scene.allScenes) {
				if (s && s.gameObject.name == sceneToLoad) {
					jumpingIntoGameMode = true;
					JumpIntoGameMode(s);
					break;
				}
			}
		}
		
		if (canDestroySelf && willDestroySelf)
		{
			canDestroySelf = false;
			StartCoroutine(FadeOutAndDestroyWhenScenesReady());
		}
	}
	
	/// <summary>
	/// Waits one fixed update and then until SceneLoader reports nothing loading, so the fade-out
	/// never reveals a half-loaded level; then hides the active meshes and destroys the menu after
	/// 0.5 s.
	/// </summary>
	public IEnumerator FadeOutAndDestroyWhenScenesReady()
	{
		yield return new WaitForFixedUpdate();
		while (SceneLoader.AnyLoading()) {
			yield return null;
		}
		
		CameraController.FadeOut();
		cover.FadeOut();
		
		for (int i = 0; i < activeElements.Length; i++) SetMeshTo(activeElements[i], false);
		
		DestroyMenu(0.5f);
	}

	/// <summary>
	/// Returns true when a click lands on no selectable element, which selection-box mode treats as
	/// back. Hover is rechecked only when the pointer is over an element and has moved, or on a new
	/// click; a click on an unblocked element locks input, plays the click and runs its function.
	/// </summary>
	public bool CheckMouse()
	{
		bool backPressed = false;

		var mousePressed = Input.GetKey(KeyCode.Mouse0);
		
		if (!mousePressed && mouseButtonDown) mouseButtonDown = false;

		UpdateMousePos();

		// && binds tighter than ||, and MouseDelta only runs (and updates mouseOldPos) when the
		// pointer is over some element.
		if (MouseOverAnyButton() && MouseDelta() > 1 || mousePressed && !mouseButtonDown)
		{
			var buttons = activeSelectionElements.ToArray();
			
			bool anyPointCloseEnough = false;
			
			foreach (TeslaGUIElement button in buttons)
			{
				var shouldOver = PointOnButton(mouseWorldPos, button.objectWithMainMesh);
				
				if (shouldOver && !button.isBlocked)
				{
					anyPointCloseEnough = true;
					
					if (button != previousMouseOverButton) MouseOver(button, previousMouseOverButton);
					currentlySelectedButton = button;
					
					if (mousePressed && !mouseButtonDown)
					{
						allInputLocked = true;
						
						// A positive delay from OnMouseOverEnd clears the previous hover so no
						// second hover-off is sent later.
						float delay = button.OnMouseOverEnd(true);
						if (delay > 0) previousMouseOverButton = null;

						SoundConfig.play(audioSources.GetIdle(), localSoundConfig.clicked, SoundPriority.Menu, sceneSounds);
						
						button.Function();
						break;
					}

					previousMouseOverButton = button;
				}
			}
			
			if (!anyPointCloseEnough)
			{
				if (mousePressed && !mouseButtonDown) backPressed = true; // mouse plate clicked, press back
			}

			if (!anyPointCloseEnough)
			{
				if (previousMouseOverButton && !anyPointCloseEnough) previousMouseOverButton.OnMouseOverEnd(false);
				else if (currentlySelectedButton && !anyPointCloseEnough) currentlySelectedButton.OnMouseOverEnd(false);
				currentlySelectedButton = null;
				previousMouseOverButton = null;
			}
		}
		
		if (mousePressed) mouseButtonDown = true;
		
		return backPressed;
	}
	
	/// <summary>
	/// Each direction acts once per press using its latch. If nothing is selected, the first press
	/// only picks a default selection through GetCurrentSelected instead of moving; back locks
	/// input before calling Back.
	/// </summary>
	public void CheckKeyboard() {
		if (BackInputDown())
		{
			bool backPressed = true;
			
			if (backPressed && !backButtonDown) {
				backButtonDown = true;
				allInputLocked = true;
				Back(null);
			}
		}
		else if (backButtonDown) backButtonDown = false;
	
		// Move Selector Light
		TeslaGUIElement newMouseOver = null;

		bool upButton = false;
		
		if (Input.GetKeyDown(KeyCode.UpArrow) || TeslagradInput.GetKey(InputType.MoveUp)) {
			upButton = true;
		}
		
		if (upButton && !upButtonDown) {
			upButtonDown = true;
			
			// Try to translate mouse to selected button
			if (!GetCurrentSelected()) {
				newMouseOver = GetNextElementInDirection(SelectDirection.Up, currentlySelectedButton);
			}
		}
		else if (upButtonDown && !upButton) upButtonDown = false;
	
		bool downButton = false;

		if (Input.GetKeyDown(KeyCode.DownArrow) || TeslagradInput.GetKey(InputType.MoveDown)) {
			downButton = true;
		}

		if (downButton && !downButtonDown) {
			downButtonDown = true;
			// Try to translate mouse to selected button
			if (!GetCurrentSelected()) {
				newMouseOver = GetNextElementInDirection(SelectDirection.Down, currentlySelectedButton);
			}
		}
		else if (downButtonDown && !downButton) downButtonDown = false;
	
		bool leftButton = false;

		if (Input.GetKeyDown(KeyCode.LeftArrow) || TeslagradInput.GetKey(InputType.MoveLeft)) {
			leftButton = true;
		}

		if (leftButton && !leftButtonDown) {
			leftButtonDown = true;
			// Try to translate mouse to selected button
			if (!GetCurrentSelected()) {
				newMouseOver = GetNextElementInDirection(SelectDirection.Left, currentlySelectedButton);
			}
		}
		else if (leftButtonDown && !leftButton) leftButtonDown = false;
	
		bool rightButton = false;

		if (Input.GetKeyDown(KeyCode.RightArrow) || TeslagradInput.GetKey(InputType.MoveRight)) {
			rightButton = true;
		}

		if (rightButton && !rightButtonDown) {
			rightButtonDown = true;
			// Try to translate mouse to selected button
			if (!GetCurrentSelected()) {
				newMouseOver = GetNextElementInDirection(SelectDirection.Right, currentlySelectedButton);
			}
		}
		else if (rightButtonDown && !rightButton) rightButtonDown = false;

		if (newMouseOver) { // Change the selector light highlight thing
			MouseOver(newMouseOver, currentlySelectedButton);
			currentlySelectedButton = newMouseOver;
			previousMouseOverButton = newMouseOver;
		}
		// Select also acts only once per press and, like a mouse click, locks input before the
		// button's function runs.
		var keyboardSelect = SelectInputDown();
		
		if (keyboardSelect && !selectButtonDown)
		{
			selectButtonDown = true;
			if (!GetCurrentSelected()) {
				currentlySelectedButton.OnMouseOverEnd(true);
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.clicked, SoundPriority.Menu, sceneSounds);
				allInputLocked = true;
				currentlySelectedButton.Function();
			}			
		}

		if (selectButtonDown && !keyboardSelect) selectButtonDown = false;
	}
	
	/// <summary>
	/// Handles a focused selection box. Escape or a click outside ends the mode; left and right,
	/// from keys or from arrow clicks, step the value; select confirms and ends the mode.
	/// </summary>
	public void CheckKeyboardSelectionBox()
	{
		var mouseBack = CheckMouse();
		
		// Back pressed
		if (Input.GetKeyDown(KeyCode.Escape) || mouseBack) {
			if (mouseBack) {
				activeSelectionBox.noMouseOver = false;
				activeSelectionBox.OnMouseOverEnd(false);
			}

			EndSelectionMode();
		}

		bool left = false, right = false;
		bool leftKey = false, rightKey = false;

		if (Input.GetKeyDown(KeyCode.LeftArrow) || TeslagradInput.GetKey(InputType.MoveLeft)) leftKey = true;

		if (leftKey && !leftSelectionBoxButtonDown) {
			leftSelectionBoxButtonDown = true;
			left = true;
			
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.clicked, SoundPriority.Menu, sceneSounds);
			activeSelectionBox.leftButton.OnChange();
		}
		else if (leftSelectionBoxButtonDown && !leftKey) leftSelectionBoxButtonDown = false;

		if (Input.GetKeyDown(KeyCode.RightArrow) || TeslagradInput.GetKey(InputType.MoveRight)) rightKey = true;

		if (rightKey && !rightSelectionBoxButtonDown) {
			rightSelectionBoxButtonDown = true;
			right = true;
			
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.clicked, SoundPriority.Menu, sceneSounds);
			activeSelectionBox.rightButton.OnChange();
		}
		else if (rightSelectionBoxButtonDown && !rightKey) rightSelectionBoxButtonDown = false;

		// Arrow-button flags from SelectionArrow are consumed here; right is checked first, so one
		// flag is handled per frame.
		if (arrowButtonRightPressed) {
			arrowButtonRightPressed = false;
			right = true;
		}
		else if (arrowButtonLeftPressed) {
			arrowButtonLeftPressed = false;
			left = true;
		}
		
		// Clamps the new volume to 0–100, saves it through the given setter, applies settings and
		// refreshes labels: 98 + 5 gives 103, stored as 100.
		CompilerGenerated.ako clamp100 = delegate(int v, CompilerGenerated.ajz apply) { v = (v > 100) ? 100 : (v < 0) ? 0 : v; apply(v); SettingsConfig.ApplyOtherSettings(); PopulateAudioButtons();};

		if (activeSelectionBox.function == ButtonFunction.TotalVolume ||
		    activeSelectionBox.function == ButtonFunction.FxVolume ||
		    activeSelectionBox.function == ButtonFunction.AmbienceVolume ||
		    activeSelectionBox.function == ButtonFunction.MusicVolume)

			SettingsConfig.Load(delegate(SettingsConfigState s) {
				CompilerGenerated.ajz apply = null;
				
				int currentVolume = 0;
				if (activeSelectionBox.function == ButtonFunction.TotalVolume) {
					apply = SettingsConfig.SaveVolume;
					currentVolume = s.volume;
				}
				else if (activeSelectionBox.function == ButtonFunction.FxVolume) {
					apply = SettingsConfig.SaveFxVolume;
					currentVolume = s.fxVolume;
				}
				else if (activeSelectionBox.function == ButtonFunction.AmbienceVolume) {
					apply = SettingsConfig.SaveAmbienceVolume;
					currentVolume = s.ambienceVolume;
				}
				else if (activeSelectionBox.function == ButtonFunction.MusicVolume) {
					apply = SettingsConfig.SaveMusicVolume;
					currentVolume = s.musicVolume;
				}
				
				if (apply != null) {
					if (right) clamp100(currentVolume + 5, apply);
					if (left) clamp100(currentVolume - 5, apply);
				}
			});
		
		// Where custom resolutions are featured the index wraps (0 minus one goes to the last
		// entry) and shows width x height; elsewhere it is unbounded and the raw index is shown.
		if (activeSelectionBox.function == ButtonFunction.ChangeResolution)
		{
			bool apply = false;
			
			if (left) {
				apply = true;
				currentResolution--;
				if (customResolutionsFeatured && currentResolution <= -1) currentResolution = Screen.resolutions.Length - 1;
			}
			else if (right) {
				apply = true;
				currentResolution++;
				if (customResolutionsFeatured && currentResolution >= Screen.resolutions.Length) currentResolution = 0;
			}
			
			if (apply) {
				if (customResolutionsFeatured) {
					var width  = Screen.resolutions[currentResolution].width;
					var height = Screen.resolutions[currentResolution].height;
					activeSelectionBox.textContainer.text = width + " x " + height;
				}
				else
					activeSelectionBox.textContainer.text = currentResolution.ToString();
			}
		}
		
		if (activeSelectionBox.function == ButtonFunction.CustomLanguage)
			SettingsConfig.Load(delegate(SettingsConfigState s) {
			// UseNext and UsePrevious return whether the language changed; only then is it saved
			// and all text redone.
			if (right) {
				if (T.UseNext()) {
					SettingsConfig.SaveCustomLanguage(T.customLanguage);
					RedoLanguage();
				}
			}
			else if (left) {
				if (T.UsePrevious()) {
					SettingsConfig.SaveCustomLanguage(T.customLanguage);
					RedoLanguage();
				}
			}
		});


		var keyboardSelect = SelectInputDown();
		if (keyboardSelect && !selectButtonDown) {
			activeSelectionBox.OnChange();
			
			selectButtonDown = true;
			currentlySelectedButton = activeSelectionBox;
			EndSelectionMode();
		}

		if (selectButtonDown && !keyboardSelect) selectButtonDown = false;
	}
	
	/// <summary>
	/// Plays the back sound at once but restores latches, input, hover and the saved selection list
	/// only after the SelectorsOut animation; selectButtonDown is latched so the confirming key
	/// does not trigger the box again.
	/// </summary>
	public void EndSelectionMode()
	{
		inSelectionBox = false;

		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.back, SoundPriority.Menu, sceneSounds);
		
		float delay = activeSelectionBox.SelectorsOut();

		TimeDelayFramework.AddWithId(delay, timeDelayIdentifier, delegate {
			rightSelectionBoxButtonDown = false;
			leftSelectionBoxButtonDown = false;
			selectButtonDown = true;
			allInputLocked = false;
			
			mouseOldPos = Input.mousePosition;
			
			activeSelectionBox.noMouseOver = false;
			activeSelectionElements = oldSelectionBoxTempElements;
		});
	}
	
	/// <summary>
	/// An element with noMouseOver gets no hover; otherwise the old element ends its hover with a
	/// hover-off sound before the new one starts.
	/// </summary>
	public void MouseOver(TeslaGUIElement nextButton, TeslaGUIElement oldButton)
	{
		if (nextButton.noMouseOver) return;
		
		if (oldButton) {
			oldButton.OnMouseOverEnd(false);
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.hoverOff, SoundPriority.Menu, sceneSounds);
		}
		
		if (!nextButton.noMouseOver) SoundConfig.play(audioSources.GetIdle(), localSoundConfig.hoverOn, SoundPriority.Menu, sceneSounds);
		nextButton.OnMouseOver();
	}
	
	/// <summary>
	/// Casts a ray from the menu camera through the mouse and intersects it with the plane at
	/// depthAnchorObject's z: dist = (anchorZ − originZ) / direction.z. Without a camera, with an
	/// empty selection list, or with a ray not heading into +z, the last position is kept.
	/// </summary>
	public void UpdateMousePos()
	{
		var cam = menuCamera;
		
		if (!cam || activeSelectionElements.Count <= 0) return;

		var r = cam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
		
		if (r.direction.z <= 0) return;

		var dist = -(r.origin.z - depthAnchorObject.position.z) / r.direction.z;
		
		mouseWorldPos = r.origin + dist * r.direction;
	}
	
	public bool MouseOverAnyButton()
	{
		bool result = false;
		foreach (TeslaGUIElement b in activeSelectionElements)
		{
			if (b && !b.isBlocked)
				if (PointOnButton(mouseWorldPos, b.objectWithMainMesh)) result = true;
		}
		
		return result;
	}
	
	/// <summary>
	/// Returns mouse movement since the last call as thousandths of screen width: 3 px on a
	/// 1920-wide screen gives about 1.56. Each call also resets the reference position.
	/// </summary>
	public float MouseDelta()
	{
		var mouseDelta = Vector3.Distance(Input.mousePosition, mouseOldPos);
		
		mouseOldPos = Input.mousePosition;
		
		mouseDelta = ((mouseDelta / (float) Screen.width) * 1000);
		
		return mouseDelta;
	}
	
	/// <summary>
	/// Returns true only when nothing was selected and a default had to be chosen, so that key
	/// press is spent on selecting rather than moving. The fallbacks are index (0,0), then stepping
	/// down, then right.
	/// </summary>
	public bool GetCurrentSelected()
	{
		if (!currentlySelectedButton) {
			currentlySelectedButton = GetElementWithIndex(0, 0);
			if (!currentlySelectedButton) currentlySelectedButton = GetNextElementInDirection(SelectDirection.Down, null);
			if (!currentlySelectedButton) currentlySelectedButton = GetNextElementInDirection(SelectDirection.Right, null);
			if (currentlySelectedButton) currentlySelectedButton.OnMouseOver();
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Spawns the player at the saved checkpoint, falling back to checkpoint 0 when the index is
	/// out of range, restores the four items and matching animations, and sets willDestroySelf.
	/// </summary>
	public void JumpIntoGameMode(Scene scene)
	{
		SavedGame.Load(delegate(SavedGameState s) {
			var chosenCheckpoint = scene.checkpoints[s.checkpointIndex < scene.checkpoints.Length ? s.checkpointIndex : 0];
	        var cdata = chosenCheckpoint.GetComponent<BoxCollider>();
	        Player player;
	        
	        if (cdata)
	        {
	            var tData = chosenCheckpoint.target.GetComponent<BoxCollider>();
	
	            // Puts the player's collider bottom on the checkpoint's collider bottom:
	            // checkpoint y 10, height 2 with y scale 1 gives bottom 9, and a player collider
	            // of height 1.5 spawns at 9.75.
	            var targetPos = (Vector3) chosenCheckpoint.transform.position - Vector3.Scale(chosenCheckpoint.transform.lossyScale, new Vector3(0, cdata.size.y * 0.5f, 0)) + new Vector3(0, tData.size.y * 0.5f, 0);
	
	            player = (Player) Instantiate(chosenCheckpoint.target, targetPos, Quaternion.identity);
	        }
	        else player = (Player) Instantiate(chosenCheckpoint.target, chosenCheckpoint.transform.position, Quaternion.identity);
	
			Player p = player.GetComponent<Player>();
			p.haveGlove = s.glove;
			p.haveBlink = s.blink;
			p.haveSuit = s.suit;
			p.haveStaff = s.staff;
			
			var animConfig = mainMenuPlayerAnimationsConfig;
			
			// The item checked first wins: staff, then suit, then blink boots, then glove; only
			// staff and suit have rim animations.
			if (s.staff) Player.SetAnimations(animConfig.staffEquippedAnimations, animConfig.staffRimAnimations);
			else if (s.suit) Player.SetAnimations(animConfig.suitEquippedAnimations, animConfig.suitRimAnimations);
			else if (s.blink) Player.SetAnimations(animConfig.bootsEquippedAnimations, new List<exSpriteAnimClip>());
			else if (s.glove) Player.SetAnimations(animConfig.gloveEquippedAnimations, new List<exSpriteAnimClip>());
			else Player.SetAnimations(animConfig.noEquipmentAnimations, new List<exSpriteAnimClip>());
			
			p.RestartIdleAnimation();
			willDestroySelf = true;
		});
		
		Steam.CheckAchievements();
	}
	
	/// <summary>
	/// Reads the slot, stores the level's internal name for Update to find, removes the intro scene
	/// and menu background, and starts the additive async load whose operation Update watches.
	/// </summary>
	public void LoadLevel(int saveSlot)
	{
		SavedGame.Load(saveSlot, delegate(SavedGameState s) {
			
			sceneToLoad = SceneIndexRegister.GetInternalName(s.sceneIndex);
			
			if (IntroMenuTrigger.trigger)
				Destroy(IntroMenuTrigger.trigger.scene);
			
			var menuBackground = GameObject.Find("/110Background");
			
			Destroy(menuBackground);
			
			if (BuildConfig.demo) SpeedrunCounter.CancelSpeedrun();
			loadingOp = Application.LoadLevelAdditiveAsync(SceneIndexRegister.GetInternalName(s.sceneIndex));
		});
	}
	
	/// <summary>
	/// Requests each slot's save passively; the callback fills the button once data arrives, so
	/// index is copied for the closure and the element is rechecked in case it was destroyed
	/// meanwhile.
	/// </summary>
	public void PopulateSlotButtons()
	{
		for (int i = 0; i < slotElements.Count; i++)
		{
			int index = i;
			TeslaGUIButton b = slotElements[index].GetComponent<TeslaGUIButton>();
			
			if (b && b.function == ButtonFunction.SlotButton)
			{
				SavedGame.LoadPassively(b.slotNumber, delegate(SavedGameState saveState) {
					if (slotElements[index])
					{
						TeslaGUIButton butt = slotElements[index].GetComponent<TeslaGUIButton>();
						butt.savedGameState = saveState;
						if (butt.loadingAnimator) butt.loadingAnimator.finished = true;
						// A slot with no file on disk is marked invalid and shows the empty label
						// in a dark text color.
						if (!saveState.existsOnDisk)
						{
							butt.validSaveSlot = false;
							butt.textContainer.text = T.Empty;
							butt.textContainer.renderer.material.color = new Color(0.21875f, 0.1015625f, 0);
						}
						else
						{
							butt.validSaveSlot = true;
							
							Transform[] allChildren = butt.GetComponentsInChildren<Transform>();
							
							Transform gloveIconAnchor = null;
							Transform blinkIconAnchor = null;
							Transform suitIconAnchor = null;
							Transform staffIconAnchor = null;
							Transform crownIconAnchor = null;
							
							// Icon anchors are found by child object name; a missing anchor just
							// skips that icon.
							foreach (Transform incT in allChildren)
							{
								if (incT.gameObject.name == "GloveIconAnchor")
									gloveIconAnchor = incT;
								
								if (incT.gameObject.name == "BlinkIconAnchor")
									blinkIconAnchor = incT;
								
								if (incT.gameObject.name == "SuitIconAnchor")
									suitIconAnchor = incT;
								
								if (incT.gameObject.name == "StaffIconAnchor")
									staffIconAnchor = incT;
									
								if (incT.gameObject.name == "CrownIconAnchor")
								crownIconAnchor = incT;
							
							}
							
							butt.textContainer.text = T.get_SceneName(saveState.sceneIndex);
							
							if (gloveIconAnchor && gloveIconPrefab && saveState.glove)
							{
								var spawned = (GameObject) Instantiate(gloveIconPrefab, gloveIconAnchor.position, gloveIconAnchor.rotation) as GameObject;
								spawned.layer = 14;
								spawned.transform.parent = gloveIconAnchor;
								MeshRenderer meshR = spawned.GetComponent<MeshRenderer>();
								// Icon meshes start visible only when the slot button is currently
								// shown, so icons spawned while the slot set is hidden stay
								// hidden.
								meshR.enabled = (Contains(activeElements, butt));
							}
							
							if (blinkIconAnchor && blinkIconPrefab && saveState.blink)
							{
								var spawned = (GameObject) Instantiate(blinkIconPrefab, blinkIconAnchor.position, blinkIconAnchor.rotation) as GameObject;
								spawned.layer = 14;
								spawned.transform.parent = blinkIconAnchor;
								MeshRenderer meshR = spawned.GetComponent<MeshRenderer>();
								meshR.enabled = (Contains(activeElements, butt));
							}
							
							if (suitIconAnchor && suitIconPrefab && saveState.suit)
							{
								var spawned = (GameObject) Instantiate(suitIconPrefab, suitIconAnchor.position, suitIconAnchor.rotation) as GameObject;
								spawned.layer = 14;
								spawned.transform.parent = suitIconAnchor;
								MeshRenderer meshR = spawned.GetComponent<MeshRenderer>();
								meshR.enabled = (Contains(activeElements, butt));
							}
							
							if (staffIconAnchor && staffIconPrefab && saveState.staff)
							{
								var spawned = (GameObject) Instantiate(staffIconPrefab, staffIconAnchor.position, staffIconAnchor.rotation) as GameObject;
								spawned.layer = 14;
								spawned.transform.parent = staffIconAnchor;
								MeshRenderer meshR = spawned.GetComponent<MeshRenderer>();
								meshR.enabled = (Contains(activeElements, butt));
							}
							
							if (crownIconAnchor && crownIconPrefab && saveState.gameComplete)
							{
								var spawned = (GameObject) Instantiate(crownIconPrefab, crownIconAnchor.position, crownIconAnchor.rotation) as GameObject;
								spawned.layer = 14;
								spawned.transform.parent = crownIconAnchor;
								MeshRenderer meshR = spawned.GetComponent<MeshRenderer>();
								meshR.enabled = (Contains(activeElements, butt));
							}
						}
					}

					return;
				});
			}
		}
	}

	public void PopulateBindButtons()
	{
		PopulateBindButtons(true, true);
	}

	/// <summary>
	/// Labels buttons of the requested columns from the working bindings. Codes 7000–7019 are axes
	/// whose even values are the positive direction (7009 shows as negative); anything else is
	/// shown as a KeyCode. Suit-toggle objects are then shown only when toggle mode is off.
	/// </summary>
	public void PopulateBindButtons(bool firstColumn, bool secondColumn)
	{
		System.Collections.Generic.IEnumerable<TeslaGUIButton> iterateableButtons = from button in controlElements.OfType<TeslaGUIButton>()
								where button.isFirstControllerOption && firstColumn || button.isSecondControllerOption && secondColumn
								select button;

		foreach (TeslaGUIButton b in iterateableButtons)
		{
			var c = temporaryCustomKeybind[(int) b.inputFunc];
			
			string name;
			
			if (7000 <= c && c < 7020) name = AxisName(TeslagradInput.GetAxisName(c), c % 2 == 0);
			else name = KeyCodeName((KeyCode)c);
			
			SetBindButtonName(b, name);
		}
		
		foreach (TeslaGUIElement e in controlElements)
		{
			if (e is TeslaGUIButton)
			{
				var but = e as TeslaGUIButton;
				if (but.function == ButtonFunction.ChangeToggleCloakMode)
				{
					var suitToggling = TeslagradInput.IsUsingSuitToggle(temporaryCustomKeybind, but.isFirstControllerOption);
					
					foreach (GameObject g in but.objectsForSuitTogglingMode)
						g.SetActive(!suitToggling);
				}
			}
		}
	}
	
	public void SetPlaystationInputRepresentation(TeslaGUIButton button, string bindingText)
	{
		
	}
	
	/// <summary>
	/// Loads settings only to trigger the callback; labels come from this class's pending values,
	/// so unsaved graphics changes still show.
	/// </summary>
	public void PopulateGraphicsButtons()
	{
		SettingsConfig.Load(delegate(SettingsConfigState s) {
			
			foreach (TeslaGUIButton b in graphicsElements)
			{
	        if (b.function == ButtonFunction.ChangeResolution)
	        {
				// on consoles 0 is fine enough
				if (customResolutionsFeatured) {
					// currentResolution indexes Screen.resolutions directly here, so it must
					// already be in range when this runs.
					var width = Screen.resolutions[currentResolution].width;
					var  height = Screen.resolutions[currentResolution].height;
	                b.textContainer.text = width + " x " + height;
				}
	            else b.textContainer.text = "No Res In Editor";
	        }
	        else if (b.function == ButtonFunction.ToggleFullScreen)
	        {
	            if (isFullScreen) b.textContainer.text = T.Fullscreen;
	            else b.textContainer.text = T.Windowed;
	        }
	        else if (b.function == ButtonFunction.ChangeLightQuality) b.textContainer.text = this[currentLightLevel];
			else if (b.function == ButtonFunction.ToggleVSync)
			{
				if (vSync) b.textContainer.text = T.VSyncOn;
				else b.textContainer.text = T.VSyncOff;
			}
			}
		});
	}
	
	/// <summary>
	/// Labels read like "Master:80"; only buttons in the currently shown set are updated.
	/// </summary>
	public void PopulateAudioButtons()
	{
		SettingsConfig.Load(delegate(SettingsConfigState s) {
			foreach (TeslaGUIButton b in ActiveButtons())
			{
	        if (b.function == ButtonFunction.TotalVolume) b.textContainer.text = T.Master + ":" + s.volume;
			else if (b.function == ButtonFunction.FxVolume) b.textContainer.text = T.Effects + ":" + s.fxVolume;
			else if (b.function == ButtonFunction.AmbienceVolume) b.textContainer.text = T.Ambience + ":" + s.ambienceVolume;
			else if (b.function == ButtonFunction.MusicVolume) b.textContainer.text = T.Music + ":" + s.musicVolume;
			}
		});
	}
	
	public void PopulateConsoleControlsButtons()
	{
	}
	
	/// <summary>
	/// Searches only selectable elements of the current set; duplicate indexes log errors and
	/// return the first match, and no match returns null.
	/// </summary>
	public TeslaGUIElement GetElementWithIndex(int xIndex, int yIndex) {
		var matches = from TeslaGUIElement button in activeSelectionElements
			where button.xIndex == xIndex && button.yIndex == yIndex
					  select button;
		
		var castedStuff = matches.ToArray();
		
		if (castedStuff.Length < 1) return null;
		if (castedStuff.Length == 1) return castedStuff[0];
		else
		{
			Debug.LogError("Duplicate button indexes found, returning first hit with index " + castedStuff[0].xIndex + ", " + castedStuff[0].yIndex, castedStuff[0]);
			Debug.LogError("Match 2", castedStuff[1]);
			Debug.LogError("next has index " + castedStuff[1].xIndex + ", " + castedStuff[1].yIndex);
			return castedStuff[0];
		}
	}
	
	/// <summary>
	/// Tries the neighbor one step away, then the old button's index exceptions for this direction,
	/// then steps 2 to 15 in a straight line, skipping missing or blocked cells. From (0,3) going
	/// up it tries (0,2), the exceptions, then (0,1), (0,0), (0,-1) and so on.
	/// </summary>
	public TeslaGUIElement GetNextElementInDirection(SelectDirection dir, TeslaGUIElement oldButton)
	{
		int oldX, oldY;
		
		if (oldButton) {
			oldX = oldButton.xIndex;
			oldY = oldButton.yIndex;
		}
		else {
			oldX = 0;
			oldY = 0;
		}

		TeslaGUIElement hit = null;
		
		CompilerGenerated.akp tryStep = delegate(int i) {
			TeslaGUIElement t = null;
			
			if (dir == SelectDirection.Up) t = GetElementWithIndex(oldX, oldY - i);
			else if (dir == SelectDirection.Down) t = GetElementWithIndex(oldX, oldY + i);
			else if (dir == SelectDirection.Left) t = GetElementWithIndex(oldX - i, oldY);
			else if (dir == SelectDirection.Right) t = GetElementWithIndex(oldX + i, oldY);
			
			if (t && !t.isBlocked) {
				hit = t;
				return true;
			}
				
			return false;
		};
		

		if (tryStep(1)) return hit;

		if (oldButton)
			foreach (TeslaGUIIndexExceptions e in oldButton.indexExceptions)
			{
				if (dir == e.direction)
				{
					var ex = GetElementWithIndex(e.xIndex, e.yIndex);
					
					if (ex && !ex.isBlocked) return ex;
				}
			}
		
		for (var i = 2; i < 16; i++) {
			if (tryStep(i)) return hit;
		}
			
		return null;
	}
	
	public void LockInput() {
		allInputLocked = true;
	}
	
	/// <summary>
	/// Unlocks after 0.2 s, matching OpenMenu, so the input that triggered the unlock is not
	/// handled again at once.
	/// </summary>
	public void UnlockInput()
	{
		TimeDelayFramework.AddWithId(0.2f, timeDelayIdentifier, delegate {
			allInputLocked = false;
		});
	}
	
	/// <summary>
	/// Linear search with the default equality comparer; used to check whether a slot button is in
	/// activeElements.
	/// </summary>
	private bool Contains<T>(IEnumerable<T> enumerable, T obj)
	{
		return Contains(enumerable, obj, EqualityComparer<T>.Default);
	}
		
	private bool Contains<T>(IEnumerable<T> enumerable, T obj, IEqualityComparer<T> comparer)
	{
		// standard list comparison
		foreach (T t in enumerable)
		{
			if (comparer.Equals(obj, t)) return true;
		}
		
		return false;
	}


	/// <summary>
	/// The typed range variable casts each active element to TeslaGUIButton, so enumerating this
	/// fails if a shown element is another TeslaGUIElement type.
	/// </summary>
	private IEnumerable<TeslaGUIButton> ActiveButtons() {
		return from TeslaGUIButton t in activeElements
			select t;
	}
}
