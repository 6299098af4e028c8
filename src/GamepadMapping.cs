using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Key bindings kept per gamepad name, so a pad brings its own second column back when it is
/// plugged in again. One file per pad under the settings folder, the bindings comma separated.
/// </summary>
public static class GamepadMapping
{
	private static string MappingPath(string gamepadName)
	{
		foreach (char c in Path.GetInvalidFileNameChars())
			gamepadName = gamepadName.Replace(c, '_');
		return BuildConfig.savePath + "/Settings/Gamepads/" + gamepadName + ".txt";
	}

	/// <summary>
	/// The mapping of the first connected gamepad; false when there is no pad or no mapping.
	/// </summary>
	public static bool Load(Action<int[]> f)
	{
		var names = Input.GetJoystickNames();
		return names.Length > 0 && LoadByGamepadName(names[0], f);
	}

	public static bool LoadByGamepadName(string gamepadName, Action<int[]> f)
	{
		if (!KnownName(gamepadName))
			return false;
		f(File.ReadAllText(MappingPath(gamepadName)).Split(',').Select(int.Parse).ToArray());
		return true;
	}

	public static bool KnownName(string gamepadName)
	{
		return File.Exists(MappingPath(gamepadName));
	}

	public static void SaveCustomMapping(string gamepadName, int[] bindings)
	{
		var path = MappingPath(gamepadName);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, string.Join(",", bindings.Select(b => b.ToString()).ToArray()));
	}
}
