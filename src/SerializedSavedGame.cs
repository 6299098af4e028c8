/*
 * Copies a SavedGame into a flat record whose values are all text. The constructor first fills the
 * header fields with constants that are the same for every save, then converts each game field
 * from g. Every property is a second name for one field: the m_ names cover the header, and the
 * unprefixed names cover the game values. Reading or writing either name reaches the same storage,
 * so the record can be filled through the fields or through the properties.
 */
using System;

/// <summary>
/// Mirror of SavedGame laid out as a Unity asset file, like SerializedSettingsConfig; every value
/// is a string (bools "True"/"False", flags as numbers, bit arrays as base64).
/// </summary>
[Serializable]
public class SerializedSavedGame {
	
	public string ObjectHideFlags;
	public SerializedSettingsConfigFileID PrefabParentObject;
	public SerializedSettingsConfigFileID PrefabInternal;
	public SerializedSettingsConfigFileID GameObject;
	public string Enabled;
	public string EditorHideFlags;
	public SerializedSettingsConfigFileID Script;
	public string Name;
	public string _glove;
	public string _blink;
	public string _suit;
	public string _staff;
	public string _gameComplete;
	public string _defeatedBosses;
	public string _openBarriers;
	public string _orbsFound;
	public string _scenesOnMap;
	public string _secretSceneExtensionsOnMap;
	public string _sceneIndex;
	public string _checkpointIndex;
	public string _timeMultiplier;
	public string[] _blockedAmbiences;
	
	/// <summary>
	/// g must not be null, because every game value below is read from it.
	/// </summary>
	public SerializedSavedGame(SavedGame g) {
		// The header is constant: hide flags "0", empty object references (fileID "0") and Enabled
		// "1". None of it depends on g.
		ObjectHideFlags = "0";
		PrefabParentObject = new SerializedSettingsConfigFileID{ fileID = "0" };
		PrefabInternal = new SerializedSettingsConfigFileID{ fileID = "0" };
		GameObject = new SerializedSettingsConfigFileID{ fileID = "0" };
		Enabled = "1";
		EditorHideFlags = "0";
		// The script reference is fixed here and not taken from g, so every record points at the
		// same script.
		Script = new SerializedSettingsConfigFileID{
			fileID = "11500000",
			guid = "ddc16eb2dbfe493da0a9f5f8dec091c0",
			type = "1"
		};
		Name = "SavedGame";
		_glove = g.glove.ToString();
		_blink = g.blink.ToString();
		_suit = g.suit.ToString();
		_staff = g.staff.ToString();
		_gameComplete = g.gameComplete.ToString();
		// Casting to int stores the flags as one number. Enum.ToString would instead give member
		// names, such as "A, B" for a combined value. Bits 0 and 2 set therefore give "5".
		_defeatedBosses = ((int)g.defeatedBosses).ToString();
		_openBarriers = ((int)g.openBarriers).ToString();
		_orbsFound = g.orbsFound.ToString();
		_scenesOnMap = g.scenesOnMap.ToString();
		_secretSceneExtensionsOnMap = g.secretSceneExtensionsOnMap.ToString();
		_sceneIndex = g.sceneIndex.ToString();
		_checkpointIndex = g.checkpointIndex.ToString();
		_timeMultiplier = g.timeMultiplier.ToString();
		// This is the only value kept as an array rather than a single string, with one entry per
		// element of g.blockedAmbiences.
		_blockedAmbiences = g.blockedAmbiences.ToArray();
	}
	
	/// <summary>
	/// Each of these properties only forwards to the field of the same meaning. Setting m_Name, for
	/// example, changes Name, and the reverse holds as well.
	/// </summary>
	public string m_ObjectHideFlags { get { return ObjectHideFlags; } set { ObjectHideFlags = value; } }
	public SerializedSettingsConfigFileID m_PrefabParentObject { get { return PrefabParentObject; } set { PrefabParentObject = value; } }
	public SerializedSettingsConfigFileID m_PrefabInternal { get { return PrefabInternal; } set { PrefabInternal = value; } }
	public SerializedSettingsConfigFileID m_GameObject { get { return GameObject; } set { GameObject = value; } }
	public string m_Enabled { get { return Enabled; } set { Enabled = value; } }
	public string m_EditorHideFlags { get { return EditorHideFlags; } set { EditorHideFlags = value; } }
	public SerializedSettingsConfigFileID m_Script { get { return Script; } set { Script = value; } }
	public string m_Name { get { return Name; } set { Name = value; } }
	/// <summary>
	/// The game values drop the leading underscore. For example, glove reads and writes _glove.
	/// </summary>
	public string glove { get { return _glove; } set { _glove = value; } }
	public string blink { get { return _blink; } set { _blink = value; } }
	public string suit { get { return _suit; } set { _suit = value; } }
	public string staff { get { return _staff; } set { _staff = value; } }
	public string gameComplete { get { return _gameComplete; } set { _gameComplete = value; } }
	public string defeatedBosses { get { return _defeatedBosses; } set { _defeatedBosses = value; } }
	public string openBarriers { get { return _openBarriers; } set { _openBarriers = value; } }
	public string orbsFound { get { return _orbsFound; } set { _orbsFound = value; } }
	public string scenesOnMap { get { return _scenesOnMap; } set { _scenesOnMap = value; } }
	public string secretSceneExtensionsOnMap { get { return _secretSceneExtensionsOnMap; } set { _secretSceneExtensionsOnMap = value; } }
	public string sceneIndex { get { return _sceneIndex; } set { _sceneIndex = value; } }
	public string checkpointIndex { get { return _checkpointIndex; } set { _checkpointIndex = value; } }
	public string timeMultiplier { get { return _timeMultiplier; } set { _timeMultiplier = value; } }
	public string[] blockedAmbiences { get { return _blockedAmbiences; } set { _blockedAmbiences = value; } }
}
