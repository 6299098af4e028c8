using System;
using UnityEngine;

[Serializable]
public class TeslaGUILookup : object
{
	public TeslaGUILookup()
	{
	}
	
	/**
	 * Returns the screen a back button leads to from the given screen.
	 */
	public static MenuSet GetParent(MenuSet child)
	{
		// Main and Option screens both back out to ExitSet, the three option pages and the console
		// controls page return to OptionSet, OverWrite returns to MainSet, and any other screen
		// falls to the enum default.
		return child != MenuSet.MainSet
			? child != MenuSet.OptionSet
				? (((child == MenuSet.ControlSet || child == MenuSet.GraphicSet || child == MenuSet.AudioSet) || child == MenuSet.ControlSetConsole) ? MenuSet.OptionSet : (child != MenuSet.OverWrite ? default(MenuSet) : MenuSet.MainSet))
				: MenuSet.ExitSet
			: MenuSet.ExitSet;
	}
}
