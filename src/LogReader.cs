using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads the player's log file, which the player keeps open while it writes to it.
/// </summary>
public static class LogReader
{
	private static string logPath
	{
		get { return Application.dataPath + "/output_log.txt"; }
	}

	public static bool CanFindLogFile()
	{
		return File.Exists(logPath);
	}

	public static IEnumerator LogAsString(Action<string> f)
	{
		string log;
		using (var reader = new StreamReader(new FileStream(logPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			log = reader.ReadToEnd();
		yield return null;
		f(log);
	}
}
