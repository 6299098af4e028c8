/*
 * Holds the input configuration in static state and answers whether a logical InputType is held.
 * GetKey reads activeKeyBindings, where each InputType has a primary and an alternative code;
 * codes 7000–7019 mean joystick axis directions and are read through DigitalInput rather than
 * Input.GetKey. ApplyControllerSet rebuilds that table from saved settings inside callbacks. The
 * Reset and Toggle methods only change currentControllerSet, so ApplyControllerSet must be called
 * afterwards for the keys to change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TeslagradInput {
	/// <summary>
	/// Loaded from settings in Awake.
	/// </summary>
	public static ControllerSet currentControllerSet;
	
	/** CONTROLLER OPTIONS **/
	
	public static readonly KeyBindings standardKeyBindings = 
		new KeyBindings(
			(int)KeyCode.A,//left key
			(int)KeyCode.D,//right key
			(int)KeyCode.W,//up key
			(int)KeyCode.S,//down keys
			(int)KeyCode.Space,//jump key
			(int)KeyCode.UpArrow,//blink key
			(int)KeyCode.DownArrow,//stasis interact key
			(int)KeyCode.RightArrow,//magnetize interact key
			(int)KeyCode.LeftArrow,//polarize interact key
			(int)KeyCode.Escape,//menu
			(int)KeyCode.Tab,//map
			(int)KeyCode.None,//switch screens
			(int)KeyCode.None//alternate key
		);
	
	/// <summary>
	/// Swaps the roles of the arrow keys and WASD compared with standardKeyBindings.
	/// </summary>
	public static readonly KeyBindings standardAltKeyBindings = 
		new KeyBindings(
			(int)KeyCode.LeftArrow,//left key
			(int)KeyCode.RightArrow,//right key
			(int)KeyCode.UpArrow,//up key
			(int)KeyCode.DownArrow,//down keys
			(int)KeyCode.Space,//jump key
			(int)KeyCode.W,//blink key
			(int)KeyCode.S,//stasis interact key
			(int)KeyCode.D,//magnetize interact key
			(int)KeyCode.A,//polarize interact key
			(int)KeyCode.Escape,//menu
			(int)KeyCode.Tab,//map
			(int)KeyCode.None,//switch screens
			(int)KeyCode.None//alternate key
		);
	
	/** ACTIVE CONTROLLER OPTIONS **/
	public static KeyBindings activeKeyBindings = 
		new KeyBindings(standardKeyBindings.ToIntArray());
	
	public static string[] joysticks = new string[] {
		"Joy2",
		"Joy3",
		"Joy4", 
		"Joy5", 
		"Joy6", 
		"Joy7", 
		"Joy0", 
		"Joy1", 
		"Joy8", 
		"Joy9" 
	};
	
	[Serializable]
	public struct WiiUGamePadButtons {
		public bool
			leftKey,
			rightKey,
			upKey,
			downKey,
			jumpKey,
			blinkKey,
			positiveKey,
			negativeKey,
			suitPositiveKey,
			suitNegativeKey,
			menuKey,
			mapKey,
			switchScreensKey;
	}
	
	/// <summary>
	/// Each name serves two consecutive codes from 7000 upward, one per axis direction.
	/// </summary>
	static readonly string[] axisNames = new string[] {
		"Joy0", "Joy1", "Joy2", "Joy3",
		"Joy4", "Joy5", "Joy6", "Joy7",
		"Joy8", "Joy9"
	};
	
	static int blinkKeyCustomWiiU = 1,
		positiveKeyCustomWiiU = 5,
		negativeKeyCustomWiiU = 7,
		suitPositiveKeyCustomWiiU = 4,
		suitNegativeKeyCustomWiiU = 6,
		jumpCustomWiiU = 0;
	
	static bool useCustom;
	static int[] temporaryMappings;
	
	[NonSerialized]
	static TeslagradInput _config;
	
	public KeyBindings activeControllerSet;
	public static TeslagradInput config {
		get {
			if (_config == null)
				_config = new TeslagradInput();
			return _config;
		}
	}
	
	public TeslagradInput () {
		activeControllerSet = standardKeyBindings;
	}
	
	/// <summary>
	/// Yields every KeyCode except those from 350 to 429, Return, 323 and 271, rescanning the enum
	/// on each enumeration.
	/// </summary>
	public static IEnumerable<KeyCode> MapableKeyCode () {
		var enumerator = System.Enum.GetValues(typeof(KeyCode)).GetEnumerator();
		while(enumerator.MoveNext()) {
			var keyCode = (KeyCode)enumerator.Current;
			if( (
				(int)keyCode < 350 || (int)keyCode > 429
				) &&
			   !(keyCode == KeyCode.Return || (int)keyCode == 323 || (int)keyCode == 271 )
			){
				yield return keyCode;
			}
		}
	}
	
	public static void Awake(){
		// currentControllerSet is set only when the load callback runs.
		SettingsConfig.Load(delegate(SettingsConfigState f) {
			currentControllerSet = f.controllerChoice;
		});
	}
	
	/// <summary>
	/// Makes the set active: a custom column takes the saved custom controls, a standard first
	/// column the standard (or alternative) keys, and a standard second column the connected
	/// gamepad's own mapping when it has one.
	/// </summary>
	public static void ApplyControllerSet (ControllerSet set) {
		currentControllerSet = set;
		SettingsConfig.GetKeyBindings(delegate(int[] custom) {
			// Example: with CustomFirst, the first option takes the saved custom keys and the
			// second comes from GamepadMapping. With Custom, both use the custom keys. If no
			// custom keys are saved, the standard keys are used instead.
			var bindings = new KeyBindings((set == ControllerSet.StandardAlt ? standardAltKeyBindings : standardKeyBindings).ToIntArray());
			var customBindings = custom != null ? new KeyBindings(custom) : standardKeyBindings;
			if(set == ControllerSet.Custom || set == ControllerSet.CustomFirst)
				bindings.firstOption = customBindings;
			if(set == ControllerSet.Custom || set == ControllerSet.CustomSecond)
				bindings.secondOption = customBindings;
			else
				GamepadMapping.Load(delegate(int[] cc) { bindings.secondOption = new KeyBindings(cc); });
			// activeKeyBindings is replaced only inside the settings callback, not when
			// ApplyControllerSet returns.
			activeKeyBindings = bindings;
		});
	}
	
	public static void ResetFirstControllerOption () {
		// CustomFirst and StandardAlt fall back to Standard, and Custom keeps only its second
		// custom column; other sets are unchanged.
		if(currentControllerSet == ControllerSet.CustomFirst || currentControllerSet == ControllerSet.StandardAlt)
			currentControllerSet = ControllerSet.Standard;
		else if(currentControllerSet == ControllerSet.Custom)
			currentControllerSet = ControllerSet.CustomSecond;
	}
	
	public static void ResetSecondControllerOption () {
		if(currentControllerSet == ControllerSet.CustomSecond || currentControllerSet == ControllerSet.StandardAlt)
			currentControllerSet = ControllerSet.Standard;
		else if(currentControllerSet == ControllerSet.Custom)
			currentControllerSet = ControllerSet.CustomFirst;
	}
	
	public static void ToggleSecondControllerOption(){
		// Flips whether the second column is custom. StandardAlt has no case here and stays
		// unchanged.
		if(currentControllerSet == ControllerSet.CustomFirst)
			currentControllerSet = ControllerSet.Custom;
		else if(currentControllerSet == ControllerSet.CustomSecond)
			currentControllerSet = ControllerSet.Standard;
		else if(currentControllerSet == ControllerSet.Custom)
			currentControllerSet = ControllerSet.CustomFirst;
		else if(currentControllerSet == ControllerSet.Standard)
			currentControllerSet = ControllerSet.CustomSecond;
	}
	
	public void SetThisKey(InputType func, int code){
		// Although this is an instance method, it writes the shared static table.
		activeKeyBindings[(int)func] = code;
	}
	
	/* to allow suit toggle to be turned off, but also to resurrect it */
	public static bool IsUsingSuitToggle(KeyBindings bindingsToCheck, bool primary){
		// The toggle counts as on when slot 6, or its alternative, holds a non-zero code, since
		// KeyCode.None is 0.
		return primary ? bindingsToCheck[6] != 0 : bindingsToCheck.get_alternative_bindings(6) != 0;
	}
	
	public static void UseSuitToggle(KeyBindings bindingsToChange, bool primary, bool useToggle){
		if(useToggle){
			if(primary){
				bindingsToChange[12] = (int)KeyCode.None;
				bindingsToChange[13] = (int)KeyCode.None;
				bindingsToChange[6] = (int)KeyCode.DownArrow;
			}else{
				// The secondary counterparts of slots 6, 12 and 13 are 20, 26 and 27.
				bindingsToChange[26] = (int)KeyCode.None;
				bindingsToChange[27] = (int)KeyCode.None;
				bindingsToChange[20] = (int)KeyCode.None;
				GamepadMapping.Load(delegate(int[] cc) {
					// JoystickButton0 is the fallback toggle button when the gamepad mapping has
					// none in slot 20.
					if(cc[20] == 0)//if no gamepad button is set
						bindingsToChange[20] = (int)KeyCode.JoystickButton0;
					else
						bindingsToChange[20] = cc[20];
				});
			}
		}else{
			if(primary){
				bindingsToChange[12] = (int)KeyCode.PageDown;
				bindingsToChange[13] = (int)KeyCode.PageUp;
				bindingsToChange[6] = (int)KeyCode.None;
			}else{
				bindingsToChange[26] = (int)KeyCode.None;
				bindingsToChange[27] = (int)KeyCode.None;
				bindingsToChange[20] = (int)KeyCode.None;
				GamepadMapping.Load(delegate(int[] cc) {
					// Without a toggle button in the gamepad mapping, its own 26/27 buttons are
					// copied; otherwise JoystickButton0 and JoystickButton1 are used.
					if(cc[20] == 0){//if no gamepad button is set
						bindingsToChange[26] = cc[26];
						bindingsToChange[27] = cc[27];
					}else{
						bindingsToChange[26] = (int)KeyCode.JoystickButton0;
						bindingsToChange[27] = (int)KeyCode.JoystickButton1;
					}
				});
			}
		}
		// This checks slot 6 of activeKeyBindings, whichever bindings were passed in.
		TurnOffSuitToggleIfNecessary();
	}
	
	public static void TurnOffSuitToggleIfNecessary () {
		if(activeKeyBindings[6] == 0 && PlayerInputController.controller)
			PlayerInputController.controller.CancelSuitTogggle();
	}
	
	public static bool GetKey (InputType type) {
		return GetKey(type, false);
	}
	
	public static bool GetKey (InputType type, bool typeIsAlternative) {
		int key = typeIsAlternative ? activeKeyBindings.get_alternative_bindings((int)type) : activeKeyBindings[(int)type];
		// Example: if the primary code is 7005, it is read as an axis; a plain KeyCode goes to
		// Input.GetKey.
		bool isDigital = key >= 7000 && key < 7020;
		bool down = isDigital ? DigitalInput(key) :
			Input.GetKey((KeyCode)key);
		// The primary call also ORs in the alternative. The alternative call returns directly, so
		// the recursion stops after one level.
		return typeIsAlternative ? down : down || GetKey(type, true);
	}
	
	static bool DigitalInput (int axisNumber) {
		bool direction = false;
		
		// Even codes mean the positive direction: 7004 is Joy2 above 0.4, and 7005 is Joy2 below
		// -0.4.
		if(axisNumber % 2 == 0)
			direction = true;
		else direction = false;
		
		string axisName = GetAxisName(axisNumber);
		float val = Input.GetAxisRaw(axisName);
		
		// && binds tighter than ||, and the 0.4 dead zone is strict on both sides.
		return !direction && val < -.4f || direction && .4f < val;
	}
	
	public static string GetAxisName (int number) {
		// Integer division pairs codes: (7005 - 7000) / 2 = 2. Only codes 7000–7019 stay inside
		// the ten names.
		return axisNames[(number - 7000)/2];
	}
}
