using System;
using UnityEngine;

/// <summary>
/// A menu element that does something when chosen: its function names the TeslaGUIManager method
/// that is called with the button.
/// </summary>
[Serializable]
public class TeslaGUIButton : TeslaGUIElement
{
	public ButtonFunction function;
	public TextMesh textContainer;
	
	// Key binding buttons: the input they bind and the column they are in.
	public InputType inputFunc;
	public bool isFirstControllerOption;
	public bool isSecondControllerOption;
	public bool resetFirstControllerOption;
	public bool resetSecondControllerOption;
	
	// Save slot and time multiplier buttons.
	public int slotNumber;
	public int timeMultiplier = 1;
	public LoadingAnimation loadingAnimator;
	[NonSerialized]
	public bool validSaveSlot;
	[NonSerialized]
	public SavedGameState savedGameState;
	
	public override void Start()
	{
		base.Start();
		if (function == ButtonFunction.CustomLanguage) RedoLanguage();
	}
	
	public override Boo.Lang.ICallable Function()
	{
		((Action<TeslaGUIButton>)Delegate.CreateDelegate(typeof(Action<TeslaGUIButton>), TeslaGUIManager.manager, function.ToString()))(this);
		return null;
	}
	
	/// <summary>
	/// Refills the labels the manager writes for this button in the language now in use.
	/// </summary>
	public void RedoLanguage()
	{
		switch (function)
		{
		case ButtonFunction.CustomLanguage:
			textContainer.text = T.Language;
			break;
		case ButtonFunction.TotalVolume:
		case ButtonFunction.FxVolume:
		case ButtonFunction.AmbienceVolume:
		case ButtonFunction.MusicVolume:
			TeslaGUIManager.manager.PopulateAudioButtons();
			break;
		case ButtonFunction.ChangeResolution:
		case ButtonFunction.ToggleFullScreen:
		case ButtonFunction.ChangeLightQuality:
		case ButtonFunction.ToggleVSync:
			TeslaGUIManager.manager.PopulateGraphicsButtons();
			break;
		}
	}
}
