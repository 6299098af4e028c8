/*
 * Runs the in-game pause layer. Each frame it polls input for the pause menu, the map, the bug
 * report box and the screen switch, and opens or closes them over a paused game. PauseGame and
 * Unpause are matching halves: pausing sets timeScale to 0, blurs the main camera, adds reverb and
 * notifies pause listeners, and unpausing undoes each step and restores timeSetting. The menu and
 * map are prefabs created at runtime. The map is rebuilt from the saved game's scene index.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Boo.Lang.Runtime;

[Serializable]
public class MenuPrefabLoader : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it holds whichever instance woke most recently.
	/// </summary>
	[NonSerialized]
    public static MenuPrefabLoader loader;
	
	public bool showTextInEditor = true;
	
	public GameObject menuPrefab;
	public GameObject mapPrefab;
	public int[] overviewScenes;

	/// <summary>
	/// The time scale restored by Unpause and by the bug report callback, in place of the 0 that
	/// PauseGame sets.
	/// </summary>
	[NonSerialized]
	public static float timeSetting = 1.0f;


    [NonSerialized]
	public static bool onGamePad;

	[NonSerialized]
	public TeslaGUIManager activeMenu;
	
	[NonSerialized]
	public GameObject activeMapObject;
	
	[HideInInspector]
	public bool menuActive;
	
	[HideInInspector]
	public bool menuBlocked;
	
	[HideInInspector]
	public bool inGame;

    [NonSerialized]
	public TeslaTowerMap activeMap;

	
	private bool bugReportIsActive;
	
	public bool mapIsActive
	{
		get { return mapActive; }
	}
	
	private bool mapActive;
	
	public Camera[] cameras;
	
	/// <summary>
	/// Created in Awake, so AddPauseListener and the notify methods must not run before Awake.
	/// </summary>
	Boo.Lang.List<IPauseListener> activePauseListeners;
	
	public void Awake()
	{
		loader = this;
		activePauseListeners = new Boo.Lang.List<IPauseListener>();
	}
	
	public void Start()
	{
	}
		
	private int oldMask;
	private Blur blur;
	
	public IEnumerator CheckGamePadStartPosition ()
	{
		if (onGamePad)
		{
			SetMapClearFlags();
			UpdateTouchButtons();
			ChangeScreenToGamePad();
		}
		yield return null;
	}
	
	private bool oldShowMouseSetting;
	
	/// <summary>
	/// Key states from the previous frame, so each action fires only on the frame its key goes from
	/// up to down, not on every frame it is held.
	/// </summary>
	private bool menuKeyWasDown;
	private bool mapKeyWasDown;
	
	public void Update()
	{
		if ( Input.GetKeyDown(KeyCode.T) || ConsoleUtility.DebugKeyDown() ) SwitchScreens();
		
		bool menuKeyIsDown = TeslagradInput.GetKey(InputType.Menu) || Input.GetKey(KeyCode.Escape);
		if( menuKeyIsDown && !menuKeyWasDown && !bugReportIsActive && inGame )
		{
            // With the menu already open, the key goes to the menu itself rather than closing it
            // from here.
            if (menuActive)
            {
		        activeMenu.EscapePushedInGame();
            }
            else if(!menuBlocked)
            {
                Screen.showCursor = true;
                PauseGame();
                ShowMenu();
                // In gamepad mode the map is hidden when the pause menu opens.
                if( onGamePad ) HideMap();
            }
		}
		menuKeyWasDown = menuKeyIsDown;
		
	    bool mapKeyIsDown = TeslagradInput.GetKey(InputType.Map);
	    if ( mapKeyIsDown && !mapKeyWasDown && CanToggleMap() )
		{
            ToggleMap();
		}
		mapKeyWasDown = mapKeyIsDown;
		
		if ( Input.GetKeyDown( KeyCode.F9 ) && BuildConfig.testing )
		{
            ShowBugReportGUI();
		}
		
		// Escape closes the bug box without running resumeCallback, so the input lock taken for it
		// is released here.
		if ( Input.GetKeyDown( KeyCode.Escape ) && bugReportIsActive )
		{
            // This branch runs in the same frame that ShowBugReportGUI may have opened the box, so
            // it checks Escape, not F9.
            Screen.showCursor = oldShowMouseSetting;
            if (TeslaGUIManager.manager)
                TeslaGUIManager.manager.UnlockInput();
            bugReportIsActive = false;
            BugReporter.instance.StopShowingBugBox(false);
		}

		screenKeyDown = TeslagradInput.GetKey(InputType.SwitchScreens);
        if (screenKeyDown && !screenKeyWasDown)
            SwitchScreens();
		screenKeyWasDown = screenKeyDown;
	}

	bool screenKeyDown, screenKeyWasDown;

	public bool CanToggleMap()
	{
		// The map cannot be toggled while the bug box or the menu is open, or outside gameplay.
		return !bugReportIsActive && !menuActive && inGame;
	}

	public void ShowBugReportGUI()
	{
		// This guard keeps a second F9 press from locking input and overwriting the saved cursor
		// state again.
		if (!bugReportIsActive)
		{
		    oldShowMouseSetting = Screen.showCursor;
            Screen.showCursor = true;
		    bugReportIsActive = true;
            if (TeslaGUIManager.manager)
                TeslaGUIManager.manager.LockInput();

            // Runs once the report is sent. It restores timeSetting rather than any earlier time
            // scale.
            Action<bool> resumeCallback = (bool success) =>
                {
                    if (TeslaGUIManager.manager)
                        TeslaGUIManager.manager.UnlockInput();
		            Time.timeScale = MenuPrefabLoader.timeSetting;
		            bugReportIsActive = false;
                };

		    // When a log file exists, the report waits for the log to be read in a coroutine and
		    // attaches it. Otherwise the report is sent at once without a log.
		    if (LogReader.CanFindLogFile())
                StartCoroutine(LogReader.LogAsString((log) =>
                    BugReporter.instance.ScreenShotAndSend(ReadSceneName(), resumeCallback,
                        SavedGame.ReadYaml(), SettingsConfig.ReadYaml(), log)));
            else
                BugReporter.instance.ScreenShotAndSend(ReadSceneName(), resumeCallback,
                    SavedGame.ReadYaml(), SettingsConfig.ReadYaml());
		}
	}

	public string ReadSceneName()
	{
		// The scene name comes from the root object above the player's checkpoint. If that root
		// has no Scene component, the first Scene found in the world is used.
		if (Player.player && Player.player.checkpoint) {
			Transform temp = Player.player.checkpoint.transform;
			while (temp.parent) temp = temp.parent;
			var scene = temp.GetComponent("Scene");
			if (!scene) {
				// maybe the player doesn't have a checkpoint from a scene?
				scene = (Scene)UnityEngine.Object.FindObjectOfType(typeof(Scene));
			}
			return scene ? scene.gameObject.name : "Unknown";
		} else {
			// Without a checkpoint, the result lists every Scene in the world joined with ", ", or
			// gives "Unknown" if there are none.
			var all_scenes = FindObjectsOfType(typeof(Scene)) as Scene[];
			return (all_scenes.Length > 0)
				? "Warning! No checkpoint: found scenes " + Boo.Lang.Builtins.join(all_scenes, ", ")
				: "Unknown";
		}
	}
	
	public void PauseGame()
	{
		Time.timeScale = 0;
		if ( Player.player ) PlayerInputController.controller.BlockNone();
		if ( Player.player ) Player.player.PauseLoopingSounds();
		// Keeps the Blur component in a field so Unpause can turn it off later.
		blur = Camera.main.GetComponent<Blur>();
		
		blur.enabled = true;
		
		MicController.mic.ReverbAll();
		
		OnPauseToListeners();
	}
		
	public void ShowMenu()
	{
		// The menu is created at the main camera's position and rotation and then parented to it,
		// so it follows the camera.
		GameObject menu = ((GameObject)Instantiate( menuPrefab, Camera.main.gameObject.transform.position, Camera.main.gameObject.transform.rotation ) );
	
		menu.transform.parent = Camera.main.gameObject.transform;
		
		menuCamera = menu.GetComponentInChildren<Camera>();
		
		activeMenu = menu.transform.GetComponentInChildren<TeslaGUIManager>();

		activeMenu.pausedGame = true;
		
		activeMenu.activeMenuLoader = this;
		
		menuActive = true;
	}
	
	public void ShowMap ()
	{
		mapActive = true;
	
		CreateMap();
	}
	
	private Camera menuCamera;
	private Camera mapCamera;
	
	public void CreateMap()
	{
		// The map is built inside the Load callback, so activeMap exists only after the saved game
		// has loaded. dynamic is true when the saved scene index is not in overviewScenes.
		SavedGame.Load((SavedGameState s) =>
		{
		    activeMapObject = ((GameObject)Instantiate( mapPrefab, new Vector3( 0, 0, -500 ), Quaternion.identity ) );
		    mapCamera = activeMapObject.GetComponentInChildren<Camera>();
    		activeMap = activeMapObject.GetComponentInChildren<TeslaTowerMap>();
            activeMap.dynamic = RuntimeServices.op_NotMember(s.sceneIndex, overviewScenes);
            SetMapClearFlags();
		    CheckMap();
		});
	}
	
	public IEnumerator CheckMapLoop()
	{
		while (true)
		{
			// Refreshes an existing map every half second. It does nothing while no map has been
			// created.
			if (activeMap) CheckMap();
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	public void CheckMap()
	{
        SavedGame.Load((SavedGameState s) =>
        {
		    activeMap.dynamic = RuntimeServices.op_NotMember(s.sceneIndex, overviewScenes);
		    activeMap.Reload();
		});
	}
	
	public void DeactivateMenu()
	{
		menuActive = false;
		
		//Stop all objects waiting with the menu ident
		TimeDelayFramework.StopAllWithIdent( TeslaGUIManager.timeDelayIdentifier );
		
		// && binds tighter than ||. The game resumes unless the map is still open, but on WiiU in
		// TV mode it resumes even with the map open.
		if (!(mapActive) || BuildConfig.hardwareMode == HardwareMode.WiiU && !onGamePad)
			Unpause();
	}
	
	public void DestroyMap ()
	{
		mapActive = false;
	
		if (activeMapObject) Destroy(activeMapObject);
	}
	
	public void HideMap()
	{
		mapActive = false;
		// Hiding the map keeps its object and only disables its camera. DestroyMap removes the
		// object instead.
		if (TouchController.controller) TouchController.controller.LockAllListeners();
		if (mapCamera) mapCamera.enabled = false;
	}
	
	public void Unpause ()
	{
		// Listeners hear the unpause before the time scale goes back up.
		OnUnpauseToListeners();
		if ( Player.player ) PlayerInputController.controller.Unblock();
		if ( Player.player ) Player.player.UnPauseLoopingSounds();
		if (blur) blur.enabled = false;
        Screen.showCursor = false;
		
		MicController.mic.StopAllReverb();
		
		Time.timeScale = MenuPrefabLoader.timeSetting;
	}
		
	public void PlayFailSound ()
	{
		// Adds an AudioSource on first use and plays whatever clip it has.
		var audioSrc = gameObject.GetComponent<AudioSource>();
		if (!audioSrc)
            audioSrc = gameObject.AddComponent<AudioSource>();
		audioSrc.Play();	
	}

	public void OnApplicationFocus(bool focus)
	{
		// Losing focus or being suspended opens the pause menu, but only during gameplay, when the
		// menu is not blocked, and outside the editor.
		if (!focus && CanFallbackToMenu() && !menuActive)
		{
            Screen.showCursor = true;
            PauseGame();
            ShowMenu();
		}
	}

	public void OnApplicationPause(bool pause)
	{
		if (pause && CanFallbackToMenu() && !menuActive)
		{
            Screen.showCursor = true;
            PauseGame();
            ShowMenu();
		}
	}

	public bool CanFallbackToMenu()
	{
		return inGame && !menuBlocked && !Application.isEditor;
	}
	
	public void InGameActive()
	{
		// Only the first call after inGame becomes true does anything.
		if (!inGame)
		{
			inGame = true;
			if (BuildConfig.hardwareMode == HardwareMode.WiiU)
			{
				if (!onGamePad) ShowMap();
				UpdateTouchButtons();
				WiiUMainMenuLogo.Hide();
			}
		}
	}	
	
	public void SetMapClearFlags ()
	{
	}
			
	public void UpdateTouchButtons ()
	{
		if (WiiUOffscreenButton.button) WiiUOffscreenButton.button.AdjustIcon();
		
		// The main menu logo is shown only outside gameplay and on TV, and hidden on the gamepad.
		if (!inGame) 
			if (onGamePad)
				WiiUMainMenuLogo.Hide();
			else
				WiiUMainMenuLogo.Show();
	}
	
	public void ToggleMap ()
	{
		if (mapActive)
		{
			DestroyMap();
			Unpause();
		}
		else
		{
		    // Opening the map respects menuBlocked, but an open map can always be closed.
		    if (menuBlocked) return;
			PauseGame();
			ShowMap();
		}
	}
	
	public void SwitchScreens ()
	{	
	}

	public void ChangeScreenToGamePad()
	{
	}
	
	public void ChangeScreenToTV()
	{
	}
	
	public Camera[] GetCameras ()
	{
		return cameras;
	}

	public void ActivateSceneWhenReady(AsyncOperation op)
	{
		StartCoroutine(WaitForSceneReady(op));
	}

	public IEnumerator WaitForSceneReady(AsyncOperation op)
	{
		// Waits for three frame ends before letting the loaded scene activate.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		op.allowSceneActivation = true;
	}
	
	public void AddPauseListener (IPauseListener newListener)
	{
		// Duplicates are ignored. Each call also clears out listeners that are null or destroyed,
		// walking backwards so RemoveAt does not shift entries it has yet to check.
		if ( !activePauseListeners.Contains( newListener ) )
		{
			activePauseListeners.Add( newListener );
		}
		for ( int i = activePauseListeners.Count - 1; i >= 0; i-- )
		{
		    if ( IsGone( activePauseListeners[i] ) )
			{
				activePauseListeners.RemoveAt( i );
			}
		}
	}
	
	private static bool IsGone (IPauseListener p)
	{
		// A destroyed Unity object is not a null reference, but Unity's == reports it as null once
		// it is cast to UnityEngine.Object.
		return p == null || ( p is UnityEngine.Object && (UnityEngine.Object)p == null );
	}
	
	public void RemovePauseListener (IPauseListener toRemove)
	{
		activePauseListeners.Remove( toRemove );
	}
	
	public void OnPauseToListeners ()
	{
		// Destroyed listeners are skipped here but stay in the list until the next
		// AddPauseListener.
		for ( IEnumerator<IPauseListener> listener = activePauseListeners.GetEnumerator(); listener.MoveNext(); )
		{
		    IPauseListener p = listener.Current;
		    if ( !IsGone( p ) )
			{
				p.OnPause();
			}
		}
	}
	
	public void OnUnpauseToListeners ()
	{
		for ( IEnumerator<IPauseListener> listener = activePauseListeners.GetEnumerator(); listener.MoveNext(); )
		{
		    IPauseListener p = listener.Current;
		    if ( !IsGone( p ) )
			{
				p.OnUnpause();
			}
		}
	}

	public void OnApplicationQuit ()
	{
	}
	private int loadNumber;
}
