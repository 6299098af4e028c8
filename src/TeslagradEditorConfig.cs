/*
 * ScriptableObject asset storing scene list groups and several boolean display toggles; the
 * constructor starts an empty group list.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeslagradEditorConfig: ScriptableObject
{
	public List<SceneList> sceneLists;
	
	public bool showBuildingTools;
	public bool showSnapTools;
	public bool showOffsetBoxTools;
	public bool showConfigs;
	public bool showAutosave;
	
	
	public TeslagradEditorConfig ()
	{
		sceneLists = new List<SceneList>();
	}
}
