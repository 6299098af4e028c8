using System;

/// <summary>
/// The backing pane of the controls screen.
/// </summary>
[Serializable]
public class TeslaGUIControlsPane : TeslaGUIElement
{
}
