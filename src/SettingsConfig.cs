/*
 * Keeps the player's audio, graphics, control and language settings in one cached static
 * SettingsConfig instance, loads it from a YAML asset file (or through YSOForSettings on non-PC
 * hardware outside the editor), writes it back and pushes its values into Unity's screen, quality,
 * camera and audio controllers. Load fills the cache once and then hands each caller an immutable
 * SettingsConfigState snapshot through a callback, which on the file path runs when the
 * asynchronous read completes. Most Save methods change one field on the cached instance, creating
 * it if absent, and rewrite the whole file through SaveToNonEditorFile. For writing,
 * SerializedSettingsConfig turns each value into text inside the layout that ReadYaml builds, and
 * a one-slot semaphore keeps file reads and writes from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boo.Lang;
using YamlDotNet.RepresentationModel;
using YamlDotNet.RepresentationModel.Serialization;
using UnityEngine;
using System.IO;
using System.Text;
using System.Threading;

/// <summary>
/// String-only mirror of a SettingsConfig used for writing; its properties carry the key names that
/// LoadFromFileOrDefault matches (formatVersion, volume, customControls and so on), while the
/// backing fields carry an underscore.
/// </summary>
[Serializable]
public class SerializedSettingsConfig {
	
	public string ObjectHideFlags;
	public SerializedSettingsConfigFileID PrefabParentObject;
	public SerializedSettingsConfigFileID PrefabInternal;
	public SerializedSettingsConfigFileID GameObject;
	public string Enabled;
	public string EditorHideFlags;
	public SerializedSettingsConfigFileID Script;
	public string Name;
	public string _formatVersion;
	public string _volume;
	public string _fxVolume;
	public string _ambienceVolume;
	public string _musicVolume;
	public string _resolutionWidth;
	public string _resolutionHeight;
	public string _lightLevel;
	public string _maxTimeMultiplier;
	public string _controllerChoice;
	public string[] _customControls;
	public string _customLanguage;
	public string _isFullScreen;
	public string _vSync;
	/// <summary>
	/// Directive and header lines that ReadYaml copies verbatim ahead of the serialized object.
	/// </summary>
	[NonSerialized]
	public const string prefix = "%YAML 1.1\n%TAG !u! tag:unity3d.com,2011:\n--- !u!114 &11400000";
	/// <summary>
	/// Fills the header entries with the same fixed values on every save and copies each setting
	/// from s as text via ToString.
	/// </summary>
	public SerializedSettingsConfig(SettingsConfig s) {
		ObjectHideFlags = "0";
		PrefabParentObject = new SerializedSettingsConfigFileID{
			fileID = "0"
		};
		PrefabInternal = new SerializedSettingsConfigFileID{
			fileID = "0"
		};
		GameObject = new SerializedSettingsConfigFileID{
			fileID = "0"
		};
		Enabled = "1";
		EditorHideFlags = "0";
		Script = new SerializedSettingsConfigFileID{
			fileID = "11500000",
			guid = "6fc78d9f72e238a43b85ce6a130e47d3",
			type = "1"
		};
		Name = "SettingsConfig";
		// Must equal SettingsConfig.formatVersion, otherwise a file written here reads back with
		// shouldUpdate true and goes through UpgradeFrom on every load.
		_formatVersion = "1.8";
		_volume = s.volume.ToString();
		_fxVolume = s.fxVolume.ToString();
		_ambienceVolume = s.ambienceVolume.ToString();
		_musicVolume = s.musicVolume.ToString();
		_resolutionWidth = s.resolutionWidth.ToString();
		_resolutionHeight = s.resolutionHeight.ToString();
		_lightLevel = s.lightLevel.ToString();
		_maxTimeMultiplier = s.maxTimeMultiplier.ToString();
		_controllerChoice = s.controllerChoice.ToString();
		// Builtins.array from Boo.Lang collects the projected strings into a string[];
		// s.customControls must be non-null, because Select throws on null.
		_customControls = (string[])Builtins.array(typeof(string), s.customControls.Select(control => control.ToString()));
		_customLanguage = s.customLanguage;
		// bool.ToString yields "True" or "False", the exact text the reader compares against for
		// isFullScreen and vSync.
		_isFullScreen = s.isFullScreen.ToString();
		_vSync = s.vSync.ToString();
	}
	
	public string m_ObjectHideFlags {
		get { return this.ObjectHideFlags; }
		set { this.ObjectHideFlags = value; }
	}
	
	public SerializedSettingsConfigFileID m_PrefabParentObject {
		get { return this.PrefabParentObject; }
		set { this.PrefabParentObject = value; }
	}
	
	public SerializedSettingsConfigFileID m_PrefabInternal {
		get { return this.PrefabInternal; }
		set { this.PrefabInternal = value; }
	}
	
	public SerializedSettingsConfigFileID m_GameObject {
		get { return this.GameObject; }
		set { this.GameObject = value; }
	}
	
	public string m_Enabled {
		get { return this.Enabled; }
		set { this.Enabled = value; }
	}
	
	public string m_EditorHideFlags {
		get { return this.EditorHideFlags; }
		set { this.EditorHideFlags = value; }
	}
	
	public SerializedSettingsConfigFileID m_Script {
		get { return this.Script; }
		set { this.Script = value; }
	}
	
	public string m_Name {
		get { return this.Name; }
		set { this.Name = value; }
	}
	
	public string formatVersion {
		get { return this._formatVersion; }
		set { this._formatVersion = value; }
	}
	
	public string volume {
		get { return this._volume; }
		set { this._volume = value; }
	}
	
	public string fxVolume {
		get { return this._fxVolume; }
		set { this._fxVolume = value; }
	}
	
	public string ambienceVolume {
		get { return this._ambienceVolume; }
		set { this._ambienceVolume = value; }
	}
	
	public string musicVolume {
		get { return this._musicVolume; }
		set { this._musicVolume = value; }
	}
	
	public string resolutionWidth {
		get { return this._resolutionWidth; }
		set { this._resolutionWidth = value; }
	}
	
	public string resolutionHeight {
		get { return this._resolutionHeight; }
		set { this._resolutionHeight = value; }
	}
	
	public string lightLevel {
		get { return this._lightLevel; }
		set { this._lightLevel = value; }
	}
	
	public string maxTimeMultiplier {
		get { return this._maxTimeMultiplier; }
		set { this._maxTimeMultiplier = value; }
	}
	
	public string controllerChoice {
		get { return this._controllerChoice; }
		set { this._controllerChoice = value; }
	}
	
	public string[] customControls {
		get { return this._customControls; }
		set { this._customControls = value; }
	}
	
	public string customLanguage {
		get { return this._customLanguage; }
		set { this._customLanguage = value; }
	}
	
	public string isFullScreen {
		get { return this._isFullScreen; }
		set { this._isFullScreen = value; }
	}
	
	public string vSync {
		get { return this._vSync; }
		set { this._vSync = value; }
	}
}

/// <summary>
/// Reference entry with fileID, guid and type; only Script sets all three, so the other entries are
/// written with guid and type left null.
/// </summary>
[Serializable]
public class SerializedSettingsConfigFileID {
	
	public string _fileID;
	public string _guid;
	public string _type;
	
	public string fileID {
		get { return this._fileID; }
		set { this._fileID = value; }
	}
	
	public string guid {
		get { return this._guid; }
		set { this._guid = value; }
	}
	
	public string type {
		get { return this._type; }
		set { this._type = value; }
	}
}

/// <summary>
/// Read-only snapshot passed to Load callbacks; readonly fixes only the customControls reference,
/// and that array is the cached instance's own array, so changing its items changes the live
/// settings.
/// </summary>
[Serializable]
public class SettingsConfigState {
		public readonly int volume;
		public readonly int fxVolume;
		public readonly int ambienceVolume;
		public readonly int musicVolume;
		public readonly int resolutionWidth;
		public readonly int resolutionHeight;
		public readonly int lightLevel;
		public readonly int maxTimeMultiplier;
		public readonly ControllerSet controllerChoice;
		public readonly int[] customControls;
		public readonly string customLanguage;
		public readonly bool isFullScreen;
		public readonly bool vSync;
		
		/// <summary>
		/// Parameter order differs from field order (ti and ch come before the resolution values,
		/// and fS and lL come near the end), and DeliverLoadedValues must pass its arguments in
		/// exactly this order; ch is cast to ControllerSet without a range check.
		/// </summary>
		public SettingsConfigState(int vo, int fx, int amb, int mus, int ti, int ch, int[] cC, int re_w, int re_h, string cl, bool fS, int lL, bool vS) {
			volume = vo;
			fxVolume = fx;
			ambienceVolume = amb;
			musicVolume = mus;
			resolutionWidth = re_w;
			resolutionHeight = re_h;
			lightLevel = lL;
			maxTimeMultiplier = ti;
			controllerChoice = (ControllerSet)ch;
			customControls = cC;
			customLanguage = cl;
			isFullScreen = fS;
			vSync = vS;
		}
}

[Serializable]
public partial class SettingsConfig : ScriptableObject
{
	/// <summary>
	/// Compared with the formatVersion value read from the file to decide whether UpgradeFrom must
	/// run.
	/// </summary>
	[NonSerialized]
	public const string formatVersion = "1.8";
	
	static string settingsConfigPath { get { return BuildConfig.savePath + "/Settings/SettingsConfig.asset"; } }
	
	/// <summary>
	/// Taken before a settings file stream is opened and released only in that stream's completion
	/// callback, so a second read or write blocks its calling thread until the previous one
	/// finishes.
	/// </summary>
	[NonSerialized]
	static SemaphoreSlim fileLock = new SemaphoreSlim(1);
	
	// Audio settings
	[NonSerialized]
	const int defaultVolume = 100;
	[NonSerialized]
	const int defaultFxVolume = 100;
	[NonSerialized]
	const int defaultAmbienceVolume = 100;
	[NonSerialized]
	const int defaultMusicVolume = 100;
	
	/// <summary>
	/// Field initializers are the only values an instance created by a Save method has before
	/// anything is loaded.
	/// </summary>
	public int volume = defaultVolume;
	public int fxVolume = defaultFxVolume;
	public int ambienceVolume = defaultAmbienceVolume;
	public int musicVolume = defaultMusicVolume;
	
	// Graphic settings
	public int resolution;
	public int resolutionWidth;
	public int resolutionHeight;
	public int lightLevel;
	public int maxTimeMultiplier;
	/// <summary>
	/// Array.IndexOf returns -1 when the current resolution is not in Screen.resolutions.
	/// </summary>
	private static int defaultResolution {
		get { return Array.IndexOf(Screen.resolutions, Screen.currentResolution); }
	}
	private static int defaultResolutionWidth {
		get { return Screen.currentResolution.width; }
	}
	private static int defaultResolutionHeight {
		get { return Screen.currentResolution.height; }
	}
	/// <summary>
	/// Level 0 in ApplyLightLevel means forward rendering with 8 pixel lights.
	/// </summary>
	[NonSerialized]
	const int defaultLightLevel = 0;
	/// <summary>
	/// IncreaseMaxMultiplier raises this one step at a time up to 3.
	/// </summary>
	[NonSerialized]
	const int defaultMaxTimeMultiplier = 1;
	
	// Control settings
	public int controllerChoice;
	[NonSerialized]
	const int defaultControllerChoice = 0;
	
	// Language settings
	public string customLanguage;
	[NonSerialized]
	const string defaultCustomLanguage = "Unknown";
	
	public bool isFullScreen;
	public bool vSync;
	[NonSerialized]
	const bool defaultVSync = false;
	[NonSerialized]
	const bool defaultIsFullScreen = true;
	
	// Key bindings
	public int[] customControls;
	
	/// <summary>
	/// The single cached instance shared by every static method; the if(_settingsConfig) tests use
	/// UnityEngine.Object's bool conversion, which is false for null and for destroyed objects.
	/// </summary>
	[NonSerialized]
	static SettingsConfig _settingsConfig;
	
	/// <summary>
	/// Once the cache is filled, both branches deliver it synchronously; otherwise the source
	/// depends on the hardware mode and editor state, and f may run later.
	/// </summary>
	public static void Load(Action<SettingsConfigState> f) {
		if(BuildConfig.hardwareMode != HardwareMode.PC && !Application.isEditor) {
			if(_settingsConfig) {
				DeliverLoadedValues(f);
			}
			else {
				YSOForSettings.GetSettingsConfig(s => {
					_settingsConfig = s;
					DeliverLoadedValues(f);
				});
			}
		}
		else {
			if(_settingsConfig) {
				DeliverLoadedValues(f);
			}
			else {
				// Creates the Settings folder first, so later saves can open the file there.
				CheckIfSaveFoldersExist();
				LoadFromFileOrDefault(f);
			}
		}
	}
	
	/// <summary>
	/// Replaces the cached instance unconditionally, then either reads the file asynchronously or
	/// applies SetDefaults and delivers at once.
	/// </summary>
	public static void LoadFromFileOrDefault(Action<SettingsConfigState> f) {
		_settingsConfig = ScriptableObject.CreateInstance(typeof(SettingsConfig)) as SettingsConfig;
		// If there is no file, SetDefaults fills them in.
		if (File.Exists(settingsConfigPath)) {
			fileLock.Wait();
		    // Opened for asynchronous reading, with a buffer sized to the whole file, so one
		    // BeginRead call covers the entire content.
		    var fileStream = new FileStream(settingsConfigPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 4096, true);
		    byte[] content = new byte[fileStream.Length];
			// Runs when the read completes, which need not be on the thread that called Load, so f
			// can run there too.
			AsyncCallback onRead = asyncResult => {
				// Trace: a file with formatVersion 1.8 clears both flags and keeps the parsed
				// values; 1.7 clears only needToUpdate, so UpgradeFrom("1.7") runs; no
				// formatVersion key leaves both set, so SetDefaults runs.
				bool shouldUpdate = true;
				bool needToUpdate = true;
				string _formatVersion = null;
				// Whatever the read meets, the stream is closed and the lock released.
				try {
		        var yaml = new YamlStream();
				// Bytes are decoded as ASCII, which matches the ASCII encoding used by
				// SaveToNonEditorFile.
				yaml.Load(new StringReader(Encoding.ASCII.GetString(content)));
				// The root must be a mapping whose values are mappings, which is the nesting
				// ReadYaml writes; a failed cast or int.Parse exits through the finally block and
				// propagates, so f is not called.
				var mapping = (YamlMappingNode)yaml.Documents[0].RootNode;
				foreach (var entry in mapping.Children) {
					// Both flags are reset for each top-level entry, so only the last entry
					// decides between defaults, upgrade and keeping the values.
					shouldUpdate = true;
					needToUpdate = true;
					// Keys are matched by exact text and unknown keys are ignored; keys missing
					// from the file keep their initializer values.
					foreach (var item in ((YamlMappingNode)entry.Value)) {
						if(item.Key.ToString() == "formatVersion") {
							needToUpdate = false;
							_formatVersion = item.Value.ToString();
							if(_formatVersion == formatVersion) {
								shouldUpdate = false;
							}
						}
						else if(item.Key.ToString() == "volume") {
							_settingsConfig.volume = int.Parse(item.Value.ToString());
						}
						else if(item.Key.ToString() == "fxVolume") {
							_settingsConfig.fxVolume = int.Parse(item.Value.ToString());
						}
						else if(item.Key.ToString() == "ambienceVolume") {
							_settingsConfig.ambienceVolume = int.Parse(item.Value.ToString());
						}
						else if(item.Key.ToString() == "musicVolume") {
							_settingsConfig.musicVolume = int.Parse(item.Value.ToString());
						}
						else if(item.Key.ToString() == "resolution") {
							_settingsConfig.resolution = int.Parse(item.Value.ToString());
						}
						else if(item.Key.ToString() == "resolutionWidth") {
							_settingsConfig.resolutionWidth = int.Parse(item.Value.ToString());
						}
						else if(item.Key.ToString() == "resolutionHeight") {
							_settingsConfig.resolutionHeight = int.Parse(item.Value.ToString());
						}
						else if(item.Key.ToString() == "lightLevel") {
							_settingsConfig.lightLevel = int.Parse(item.Value.ToString());
						}
						else if(item.Key.ToString() == "maxTimeMultiplier") {
							_settingsConfig.maxTimeMultiplier = int.Parse(item.Value.ToString());
						}
						else if(item.Key.ToString() == "controllerChoice") {
							_settingsConfig.controllerChoice = int.Parse(item.Value.ToString());
						}
						else if(item.Key.ToString() == "customControls") {
							// The array is sized to the number of InputType values: with 10
							// values, a file listing 12 bindings keeps the first 10, and one
							// listing 8 leaves the last two at 0.
							int I = Enum.GetValues(typeof(InputType)).Length;
							_settingsConfig.customControls = new int[I];
							var sequence = (YamlSequenceNode)item.Value;
							int i = 0;
							IEnumerator<YamlNode> enumerator = sequence.GetEnumerator();
							while(i < I && enumerator.MoveNext()) {
								var v = enumerator.Current;
								var val = v.ToString();
								_settingsConfig.customControls[i] = int.Parse(val);
								i++;
							}
						}
						else if(item.Key.ToString() == "customLanguage") {
							_settingsConfig.customLanguage = item.Value.ToString();
						}
						else if(item.Key.ToString() == "isFullScreen") {
							// Any text other than exactly "True" reads as false.
							_settingsConfig.isFullScreen = item.Value.ToString() == "True";
						}
						else if(item.Key.ToString() == "vSync") {
							_settingsConfig.vSync = item.Value.ToString() == "True";
						}
					}
				}
				fileStream.EndRead(asyncResult);
				}
				finally {
				fileStream.Close();
				fileLock.Release();
				}
				// Runs after the finally block, so the lock is already released when SetDefaults,
				// UpgradeFrom and f run.
				if(needToUpdate) {
					_settingsConfig.SetDefaults();
				}
				else if(shouldUpdate) {
					_settingsConfig.UpgradeFrom(_formatVersion);
				}
		        DeliverLoadedValues(f);
			};
		    fileStream.BeginRead(content, 0, (int)fileStream.Length, onRead, null);
		}
		else {
			_settingsConfig.SetDefaults();
			DeliverLoadedValues(f);
		}
	}
	
	/// <summary>
	/// Builds a fresh snapshot from the cached instance on every call; it needs _settingsConfig to
	/// be set.
	/// </summary>
	private static void DeliverLoadedValues(Action<SettingsConfigState> f) {
		f(new SettingsConfigState(_settingsConfig.volume, _settingsConfig.fxVolume, _settingsConfig.ambienceVolume, _settingsConfig.musicVolume, _settingsConfig.maxTimeMultiplier, _settingsConfig.controllerChoice, _settingsConfig.customControls, _settingsConfig.resolutionWidth, _settingsConfig.resolutionHeight, _settingsConfig.customLanguage, _settingsConfig.isFullScreen, _settingsConfig.lightLevel, _settingsConfig.vSync));
	}
	
	/// <summary>
	/// If this runs before any Load, the new instance is written with initializer values for every
	/// other field, for example volume 100 and every other number 0.
	/// </summary>
	public static void SaveVolume(int volume) {
		if(!_settingsConfig) _settingsConfig = ScriptableObject.CreateInstance(typeof(SettingsConfig)) as SettingsConfig;
		_settingsConfig.volume = volume;
		SaveToNonEditorFile();
	}
	
	public static void SaveFxVolume(int volume) {
		if(!_settingsConfig) _settingsConfig = ScriptableObject.CreateInstance(typeof(SettingsConfig)) as SettingsConfig;
		_settingsConfig.fxVolume = volume;
		SaveToNonEditorFile();
	}
	
	public static void SaveAmbienceVolume(int volume) {
		if(!_settingsConfig) _settingsConfig = ScriptableObject.CreateInstance(typeof(SettingsConfig)) as SettingsConfig;
		_settingsConfig.ambienceVolume = volume;
		SaveToNonEditorFile();
	}
	
	public static void SaveMusicVolume(int volume) {
		if(!_settingsConfig) _settingsConfig = ScriptableObject.CreateInstance(typeof(SettingsConfig)) as SettingsConfig;
		_settingsConfig.musicVolume = volume;
		SaveToNonEditorFile();
	}
	
	/// <summary>
	/// Only on PC; qua is stored as lightLevel, and the following ApplyGraphicsSettings reads the
	/// just-updated cache through Load.
	/// </summary>
	public static void SaveGraphicsSettings(int res_w, int res_h, bool isFS, int qua, bool vS) {
		if(BuildConfig.hardwareMode == HardwareMode.PC) {
			if(!_settingsConfig) _settingsConfig = ScriptableObject.CreateInstance(typeof(SettingsConfig)) as SettingsConfig;
			_settingsConfig.resolutionWidth = res_w;
			_settingsConfig.resolutionHeight = res_h;
			_settingsConfig.isFullScreen = isFS;
			_settingsConfig.vSync = vS;
			_settingsConfig.lightLevel = qua;
			SaveToNonEditorFile();
			ApplyGraphicsSettings();
		}
	}
	
	public static void SaveCustomLanguage(string lang) {
		if(!_settingsConfig) _settingsConfig = ScriptableObject.CreateInstance(typeof(SettingsConfig)) as SettingsConfig;
		_settingsConfig.customLanguage = lang;
		SaveToNonEditorFile();
	}
	
	public static void SaveControlChoice(int cChoice) {
		if(!_settingsConfig) _settingsConfig = ScriptableObject.CreateInstance(typeof(SettingsConfig)) as SettingsConfig;
		_settingsConfig.controllerChoice = cChoice;
		SaveToNonEditorFile();
	}
	
	public static void SaveCustomControls(int[] controls) {
		if(!_settingsConfig) _settingsConfig = ScriptableObject.CreateInstance(typeof(SettingsConfig)) as SettingsConfig;
		_settingsConfig.customControls = controls;
		SaveToNonEditorFile();
	}
	
	/// <summary>
	/// Writes whatever the cached instance holds, or initializer values if nothing was loaded.
	/// </summary>
	public static void SaveCurrentSetup() {
		if(!_settingsConfig) _settingsConfig = ScriptableObject.CreateInstance(typeof(SettingsConfig)) as SettingsConfig;
		SaveToNonEditorFile();
	}
	
	/// <summary>
	/// Steps 1 to 2 to 3 and then stops; unlike the Save methods it does not create the instance,
	/// so Load must have filled it first.
	/// </summary>
	public static void IncreaseMaxMultiplier() {
		if(_settingsConfig.maxTimeMultiplier < 3) {
			_settingsConfig.maxTimeMultiplier++;
			SaveToNonEditorFile();
		}
	}
	
	public static void ApplySettings() {
		ApplyGraphicsSettings();
		ApplyOtherSettings();
	}
	
	/// <summary>
	/// Scans every entry, so the last exact match wins; without one it returns the last index, for
	/// example 2 for three resolutions, and -1 for an empty list, which makes
	/// BestMatchingResolution throw.
	/// </summary>
	public static int BestMatchingResolutionIndex(int w, int h) {
		bool found = false;
		int ret = 0;
		Resolution[] resolutions = Screen.resolutions;
		for(int i = 0; i < resolutions.Length; i++) {
			var res = resolutions[i];
			if(res.height == h && res.width == w) {
				ret = i;
				found = true;
			}
		}
		if(!found) {
			ret = Screen.resolutions.Length - 1;
		}
		return ret;
	}
	
	public static Resolution BestMatchingResolution(int w, int h) {
		Resolution[] res = Screen.resolutions;
		return res[BestMatchingResolutionIndex(w, h)];
	}
	
	public static void ApplyGraphicsSettings() {
		Load(s => {
			if(BuildConfig.hardwareMode == HardwareMode.PC && !Application.isEditor) {
				// The resolution change is handed to TimeDelayFramework with a 0.01 delay rather
				// than applied inside the callback.
				var delayDelegate = new DelayedResolutionChange(s);
				TimeDelayFramework.Add(0.01f, delayDelegate);
			}
			ApplyLightLevel(s.lightLevel);
			QualitySettings.vSyncCount = (s.vSync ? 1 : 0);
		});
	}
	
	/// <summary>
	/// Boo.Lang ICallable that carries a snapshot so the deferred resolution change uses the values
	/// current when it was scheduled.
	/// </summary>
	private sealed class DelayedResolutionChange : ICallable {
		private readonly SettingsConfigState s;
		
		public DelayedResolutionChange(SettingsConfigState state) {
			s = state;
		}
		
		public object Call(object[] args) {
			var new_res = SettingsConfig.BestMatchingResolution(s.resolutionWidth, s.resolutionHeight);
			// SetResolution is called only when the size or the fullscreen flag differs from the
			// current screen.
			if(new_res.width != Screen.width || new_res.height != Screen.height || s.isFullScreen != Screen.fullScreen) {
				Screen.SetResolution(new_res.width, new_res.height, s.isFullScreen);
			}
			return null;
		}
	}
	
	/// <summary>
	/// Levels 0, 1 and 2 pick the render path and pixel light count; any other value leaves both
	/// unchanged but still refreshes the camera.
	/// </summary>
	public static void ApplyLightLevel(int level) {
		if(level == 0) {
			CameraController.currentRenderPath = RenderingPath.Forward;
			QualitySettings.pixelLightCount = 8;
		}
		else if(level == 1) {
			CameraController.currentRenderPath = RenderingPath.Forward;
			QualitySettings.pixelLightCount = 0;
		}
		else if(level == 2) {
			CameraController.currentRenderPath = RenderingPath.VertexLit;
			QualitySettings.pixelLightCount = 0;
		}
		// The render path is pushed to an existing camera immediately; otherwise only the static
		// value is set.
		if(CameraController.controller) {
			CameraController.controller.RefreshRenderPath();
		}
	}
	
	public static void ApplyOtherSettings() {
		Load(s => {
			// Each channel is master times channel: volume 50 and fxVolume 80 give 0.5 × 0.8 =
			// 0.4, and the Mathf.Max floor turns 0 into 0.001.
			MicController.mic.SetVolume(Mathf.Max(0.001f, ((float)s.volume / (float)100) * ((float)s.fxVolume / (float)100)));
			AmbienceController.ambienceVolume = Mathf.Max(0.001f, ((float)s.volume / (float)100) * ((float)s.ambienceVolume / (float)100));
			AmbienceController.musicVolume = Mathf.Max(0.001f, ((float)s.volume / (float)100) * ((float)s.musicVolume / (float)100));
			TeslagradInput.ApplyControllerSet(s.controllerChoice);
		});
	}
	
	public static void GetKeyBindings(Action<int[]> f) {
		Load(s => {
			// Passes the cached array itself, not a copy.
			f(s.customControls);
		});
	}
	
	public static void SaveKeyBindings(int[] bindings) {
		Load(s => {
			// Load runs first so _settingsConfig exists before the bindings are assigned.
			_settingsConfig.customControls = bindings;
			SettingsConfig.SaveToNonEditorFile();
		});
	}
	
	/// <summary>
	/// ret holds the loaded multiplier only if Load runs its callback before returning, as it does
	/// when the instance is cached or no file exists; otherwise 1 is returned.
	/// </summary>
	public static int GetMaxTimeMultiplier() {
		var ret = 1;
		Load(s => {
			ret = s.maxTimeMultiplier;
		});
		return ret;
	}
	
	public static void SaveToNonEditorFile() {
		if(BuildConfig.hardwareMode != HardwareMode.PC && !Application.isEditor) {
			YSOForSettings.SaveToFile(_settingsConfig, true);
		}
		else {
			// The text is built before the lock is taken; ReadYaml returns "unknown" when nothing
			// is cached.
			var content = Encoding.ASCII.GetBytes(ReadYaml());
			CheckIfSaveFoldersExist();
			try {
			    // If the stream cannot be opened, the IOException is caught and the failure is
			    // only logged on screen for 5 seconds.
			    fileLock.Wait();
		    	// FileMode.Create truncates an existing file; the lock is released in onWritten
		    	// once the write finishes.
		    	var fileStream = new FileStream(settingsConfigPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite, content.Length, true);
				AsyncCallback onWritten = asyncResult => {
					fileStream.EndWrite(asyncResult);
					fileStream.Close();
					fileLock.Release();
				};
		    	fileStream.BeginWrite(content, 0, content.Length, onWritten, null);
			}
			catch (IOException) { OnScreenDebug.Log("Could not read from settings from " + settingsConfigPath, 5f); return; }
		}
	}
	
	/// <summary>
	/// Writes the prefix lines, then the serialized SerializedSettingsConfigParent whose
	/// MonoBehaviour holds the data, giving the mapping-of-mappings shape that
	/// LoadFromFileOrDefault walks.
	/// </summary>
	public static string ReadYaml() {
		if(!_settingsConfig) {
			return "unknown";
		}
		else {
			var seq = new SerializedSettingsConfigParent();
			seq.MonoBehaviour = new SerializedSettingsConfig(_settingsConfig);
			var toSerialize = seq;
			var writer = new StringWriter();
			var lines = new StringReader(SerializedSettingsConfig.prefix);
			while(lines.Peek() > -1) writer.WriteLine(lines.ReadLine());
			// With aliases disabled, repeated objects are written out in full rather than as
			// anchors and references.
			var serializer = new YamlSerializer(YamlSerializerModes.DisableAliases);
			serializer.Serialize(writer, toSerialize);
			return writer.ToString();
		}
	}
	
	public static void CheckIfSaveFoldersExist() {
		string settingsPath = BuildConfig.savePath + "/Settings/";
		if(!Directory.Exists(settingsPath))
			Directory.CreateDirectory(settingsPath);
	}
}
