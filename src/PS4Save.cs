/*
 * Runs save and load coroutines on one lazily created host object and caches slot contents in
 * static arrays, with slots 1 to 7 stored at index slot minus one. A load is answered from the
 * cache when that slot is valid; otherwise a platform load starts and the callback and slot are
 * recorded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using Sony.PS4.SavedGame;
using UnityEngine;

[Serializable]
public class PS4Save : MonoBehaviour
{
	[NonSerialized]
	private static PS4Save _saveObj;
	
	[NonSerialized]
	private static System.Random rGen = new System.Random();
	
	[NonSerialized]
	private static int[] slotSaveIDs = new int[7];
	
	[NonSerialized]
	private static string[] diskValues = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
	
	[NonSerialized]
	private static bool[] diskValuesValid = new bool[7];
	
	[NonSerialized]
	private static bool ready;
	
	[NonSerialized]
	private static LoadResultFunction currentLoadResultCallable;
	
	[NonSerialized]
	private static int currentLoadResultSlot;
	
	private bool busy;
	
	/// <summary>
	/// HideFlags.DontSave keeps the host out of saved scenes, and Unity's null check recreates it
	/// if it was destroyed.
	/// </summary>
	protected static PS4Save saveObj
	{
		get
		{
			if (!_saveObj)
			{
				GameObject o = new GameObject("PS4Save");
				_saveObj = o.AddComponent<PS4Save>();
				_saveObj.hideFlags = HideFlags.DontSave;
			}
			return _saveObj;
		}
	}
	
	public static bool Featured() => false;
	
	public static bool Init() => false;
	
	public static void Update()
	{
	}
	
	public static void Terminate()
	{
	}
	
	/// <summary>
	/// The title is built from the slot: slot 2 gives "Teslagrad Slot 2" and operation index 1.
	/// </summary>
	public static void Save(string content, int slot, string name) => saveObj.StartCoroutine(SaveRoutine(content, slot, new System.Text.StringBuilder("Teslagrad Slot ").Append(slot).ToString(), name, checked(slot - 1)));
	
	protected static IEnumerator SaveRoutine(string content, int slot, string title, string subtitle, int saveOpIDIndex) => null;
	
	public static void Load(int slot, LoadResultFunction f) => saveObj.StartCoroutine(LoadRoutine(slot, f));
	
	public static IEnumerator LoadRoutine(int slot, LoadResultFunction f)
	{
		while ((saveObj.busy || SaveLoad.IsBusy) && !diskValuesValid[RuntimeServices.NormalizeArrayIndex(diskValuesValid, checked(slot - 1))]) yield return null;
		if (diskValuesValid[RuntimeServices.NormalizeArrayIndex(diskValuesValid, checked(slot - 1))])
		{
			f(diskValues[RuntimeServices.NormalizeArrayIndex(diskValues, checked(slot - 1))]);
		}
		else
		{
			saveObj.busy = true;
			Init();
			SaveLoad.SavedGameSlotParams slotParams = default(SaveLoad.SavedGameSlotParams);
			slotParams.userId = 0;
			slotParams.titleId = null;
			// Slot 7 is the settings slot; any other slot, for example 3, gives "saveSlot3".
			slotParams.dirName = ((slot != 7) ? ("saveSlot" + slot) : "settings");
			slotParams.fileName = "teslagradSaveData";
			slotParams.sizeKiB = 10;
			SaveLoad.LoadGame(slotParams, false);
			currentLoadResultCallable = f;
			currentLoadResultSlot = slot;
			yield return null;
		}
	}
}
