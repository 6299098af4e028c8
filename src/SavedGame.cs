using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using YamlDotNet.RepresentationModel;
using YamlDotNet.RepresentationModel.Serialization;

/// <summary>
/// Progress of one save slot. Each slot is a Unity-style YAML asset under BuildConfig.savePath,
/// laid out like the settings file. The game of the slot being played is cached; every Save and Set
/// call changes it and rewrites the slot's file.
/// </summary>
[Serializable]
public class SavedGame : ScriptableObject
{
	public bool glove;
	public bool blink;
	public bool suit;
	public bool staff;
	public bool gameComplete;
	public Boss defeatedBosses;
	public Barrier openBarriers;
	public BoolArray orbsFound = new BoolArray();
	public BoolArray scenesOnMap = new BoolArray();
	public BoolArray secretSceneExtensionsOnMap = new BoolArray();
	public int sceneIndex;
	public int checkpointIndex;
	public int timeMultiplier = 1;
	public List<string> blockedAmbiences = new List<string>();
	
	[NonSerialized]
	static SavedGame _savedGame;
	
	/// <summary>
	/// Slot being played; 0 until NewGame or Load(slot) picks one. Without a slot the game is kept
	/// in memory only.
	/// </summary>
	[NonSerialized]
	static int currentSlot;
	
	/// <summary>
	/// Chosen by NewGame(slot, multiplier) for the NewGame(slot) that the intro sequence calls next.
	/// </summary>
	[NonSerialized]
	static int newGameTimeMultiplier = 1;
	
	[NonSerialized]
	static Reader _reader;
	
	/// <summary>
	/// Runs the coroutines that wait for file reads, so callbacks come on the main thread.
	/// </summary>
	class Reader : MonoBehaviour {}
	
	static Reader reader {
		get {
			if (!_reader) {
				GameObject readerObject = new GameObject("SavedGameReader");
				DontDestroyOnLoad(readerObject);
				_reader = readerObject.AddComponent<Reader>();
			}
			return _reader;
		}
	}
	
	static string SlotPath(int slot) {
		return BuildConfig.savePath + "/SavedGames/SavedGame" + slot + ".asset";
	}
	
	/// <summary>
	/// The game being played. The cached game answers at once; otherwise the slot's file is read
	/// and the callback comes on a later frame.
	/// </summary>
	public static void Load(Action<SavedGameState> f) {
		if (_savedGame) {
			f(new SavedGameState(_savedGame, currentSlot != 0));
		}
		else if (currentSlot == 0) {
			_savedGame = ScriptableObject.CreateInstance<SavedGame>();
			f(new SavedGameState(_savedGame, false));
		}
		else {
			int slot = currentSlot;
			ReadFromFile(slot, (g, onDisk) => {
				// Another load of the same slot may have finished first; the cached game is kept.
				if (slot == currentSlot) {
					if (!_savedGame) _savedGame = g;
					g = _savedGame;
				}
				f(new SavedGameState(g, onDisk));
			});
		}
	}
	
	/// <summary>
	/// Makes the slot the one being played and reads it from its file.
	/// </summary>
	public static void Load(int slot, Action<SavedGameState> f) {
		currentSlot = slot;
		_savedGame = null;
		Load(f);
	}
	
	/// <summary>
	/// Reads a slot for the slot screen without playing it. A missing or unreadable file gives a
	/// fresh game with existsOnDisk false.
	/// </summary>
	public static void LoadPassively(int slot, Action<SavedGameState> f) {
		ReadFromFile(slot, (g, onDisk) => f(new SavedGameState(g, onDisk)));
	}
	
	public static void NewGame(int slot) {
		NewGame(slot, newGameTimeMultiplier);
		newGameTimeMultiplier = 1;
	}
	
	public static void NewGame(int slot, int timeMultiplier) {
		newGameTimeMultiplier = timeMultiplier;
		currentSlot = slot;
		_savedGame = ScriptableObject.CreateInstance<SavedGame>();
		_savedGame.timeMultiplier = timeMultiplier;
		SaveToFile();
	}
	
	public static void SaveCheckpoint(string scene, int index) {
		Change(g => {
			g.sceneIndex = SceneIndexRegister.GetIndex(scene);
			g.checkpointIndex = index;
		});
	}
	
	public static void SaveGear(Player p) {
		Change(g => {
			g.glove = p.haveGlove;
			g.blink = p.haveBlink;
			g.suit = p.haveSuit;
			g.staff = p.haveStaff;
		});
	}
	
	public static void SaveOrbFound(Orb orb) {
		Change(g => g.orbsFound[(int)orb] = true);
	}
	
	public static void SaveBossDefeat(Boss boss) {
		Change(g => g.defeatedBosses |= boss);
	}
	
	public static void SaveBarrierOpen(Barrier barrier) {
		Change(g => g.openBarriers |= barrier);
	}
	
	public static void SaveEndGame() {
		Change(g => g.gameComplete = true);
	}
	
	public static void SetAmbienceBlocked(string ambience, bool blocked) {
		Change(g => {
			if (!blocked) g.blockedAmbiences.Remove(ambience);
			else if (!g.blockedAmbiences.Contains(ambience)) g.blockedAmbiences.Add(ambience);
		});
	}
	
	public static void SetSceneDetected(string scene, bool detected) {
		Change(g => g.scenesOnMap[SceneIndexRegister.GetIndex(scene)] = detected);
	}
	
	public static void SetSceneExtensionDetected(string scene, bool detected) {
		Change(g => g.secretSceneExtensionsOnMap[SceneIndexRegister.GetIndex(scene)] = detected);
	}
	
	/// <summary>
	/// Changes the game being played once it is loaded, then rewrites its file.
	/// </summary>
	static void Change(Action<SavedGame> change) {
		Load(s => {
			change(_savedGame);
			SaveToFile();
		});
	}
	
	static void SaveToFile() {
		if (currentSlot == 0) return;
		string path = SlotPath(currentSlot);
		try {
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, Encoding.ASCII.GetBytes(ReadYaml()));
		}
		catch (IOException) { OnScreenDebug.Log("Could not save the game to " + path, 5f); }
	}
	
	public static string ReadYaml() {
		if (!_savedGame) {
			return "unknown";
		}
		var parent = new SerializedSavedGameParent();
		parent.MonoBehaviour = new SerializedSavedGame(_savedGame);
		var writer = new StringWriter();
		var lines = new StringReader(SerializedSettingsConfig.prefix);
		while (lines.Peek() > -1) writer.WriteLine(lines.ReadLine());
		var serializer = new YamlSerializer(YamlSerializerModes.DisableAliases);
		serializer.Serialize(writer, parent);
		return writer.ToString();
	}
	
	/// <summary>
	/// Reads the slot's file without blocking; f gets a fresh game and false when the file is
	/// missing, empty or damaged.
	/// </summary>
	static void ReadFromFile(int slot, Action<SavedGame, bool> f) {
		reader.StartCoroutine(ReadRoutine(SlotPath(slot), f));
	}
	
	static IEnumerator ReadRoutine(string path, Action<SavedGame, bool> f) {
		SavedGame g = ScriptableObject.CreateInstance<SavedGame>();
		bool onDisk = false;
		if (File.Exists(path)) {
			var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 4096, true);
			byte[] content = new byte[fileStream.Length];
			IAsyncResult read = fileStream.BeginRead(content, 0, content.Length, null, null);
			while (!read.IsCompleted) yield return null;
			fileStream.EndRead(read);
			fileStream.Close();
			try {
				g.AssignYaml(Encoding.ASCII.GetString(content));
				onDisk = true;
			}
			catch (Exception e) {
				Debug.LogWarning("Error Importing Save " + path + ": " + e.Message);
				g = ScriptableObject.CreateInstance<SavedGame>();
			}
		}
		f(g, onDisk);
	}
	
	/// <summary>
	/// Values missing from the file keep a fresh game's values.
	/// </summary>
	void AssignYaml(string text) {
		var yaml = new YamlStream();
		yaml.Load(new StringReader(text));
		var mapping = (YamlMappingNode)yaml.Documents[0].RootNode;
		foreach (var entry in mapping.Children) {
			foreach (var item in (YamlMappingNode)entry.Value) {
				string value = item.Value.ToString();
				switch (item.Key.ToString()) {
					case "glove": glove = value == "True"; break;
					case "blink": blink = value == "True"; break;
					case "suit": suit = value == "True"; break;
					case "staff": staff = value == "True"; break;
					case "gameComplete": gameComplete = value == "True"; break;
					case "defeatedBosses": defeatedBosses = (Boss)int.Parse(value); break;
					case "openBarriers": openBarriers = (Barrier)int.Parse(value); break;
					case "orbsFound": orbsFound.AssignByString(value); break;
					case "scenesOnMap": scenesOnMap.AssignByString(value); break;
					case "secretSceneExtensionsOnMap": secretSceneExtensionsOnMap.AssignByString(value); break;
					case "sceneIndex": sceneIndex = int.Parse(value); break;
					case "checkpointIndex": checkpointIndex = int.Parse(value); break;
					case "timeMultiplier": timeMultiplier = int.Parse(value); break;
					case "blockedAmbiences":
						foreach (var name in (YamlSequenceNode)item.Value) blockedAmbiences.Add(name.ToString());
						break;
				}
			}
		}
	}
}
