/*
 * Gives static access to a BuildConfig asset loaded from Resources, exposing its content mode and
 * flags derived from it. The mode-based getters and the setter call LoadConfig first, so the asset
 * loads on first use and is cached in a static field afterwards. BuildModeSettings only holds a
 * list of scene names.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class BuildModeSettings {
    public List<string> enabledScenes;

    public BuildModeSettings() {
        enabledScenes = new List<string>();
    }
}

[Serializable]
public class BuildConfig : ScriptableObject {
    [NonSerialized] private static BuildConfig config;
    public ContentMode _contentMode;

    public static HardwareMode allHardwareModes {
        get {
            return (HardwareMode)255;
        }
    }

    public static ContentMode allContentModes {
        get {
            return (ContentMode)255;
        }
    }

    public static string savePath {
        get { return Application.persistentDataPath; }
    }

    public static HardwareMode hardwareMode {
get{
		return HardwareMode.PC;
}
    }

    public static bool testing {
        get {
            LoadConfig();
            // Editor and debug builds count as testing whatever the stored content mode is.
            return (config._contentMode == ContentMode.Alpha) || Debug.isDebugBuild || Application.isEditor;
        }
    }

    public static bool demo {
        get {
            LoadConfig();
            return (config._contentMode == ContentMode.DemoForExpo) || (config._contentMode == ContentMode.DemoForHome) || (config._contentMode == ContentMode.DemoStartTest);
        }
    }

    public static ContentMode contentMode {
        get {
            LoadConfig();
            return config._contentMode;
        }
        set {
            LoadConfig();
            // The setter changes the cached asset instance, so later reads in this session see the
            // new value.
            config._contentMode = value;
        }
    }

    private static void LoadConfig() {
        // Unity's object test also reloads when the cached asset has been destroyed.
        if (!config) config = (BuildConfig) Resources.Load("Editor/BuildConfig", typeof(BuildConfig));
    }
}
