using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// PS3 save device with the shape of PS4Save: seven slots, 1 to 6 for saves and 7 for settings,
/// slot n at index n - 1. No device library is present, so the slots are kept in memory.
/// </summary>
[Serializable]
public class PS3Save : MonoBehaviour
{
	[NonSerialized]
	private static PS3Save _saveObj;
	
	[NonSerialized]
	private static string[] diskValues = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
	
	protected static PS3Save saveObj
	{
		get
		{
			if (!_saveObj)
			{
				GameObject o = new GameObject("PS3Save");
				_saveObj = o.AddComponent<PS3Save>();
				_saveObj.hideFlags = HideFlags.DontSave;
			}
			return _saveObj;
		}
	}
	
	protected static IEnumerator SaveRoutine(string content, int slot, string title, string subtitle, int saveOpIDIndex)
	{
		diskValues[saveOpIDIndex] = content;
		yield break;
	}
	
	public static IEnumerator LoadRoutine(int slot, LoadResultFunction f)
	{
		f(diskValues[slot - 1]);
		yield break;
	}
}
