/*
 * Turns a raw save string into a SavedGame: RawSaveToSave splits it into entries on
 * YSOTools.SPLITCHAR, picks a field for each entry by the key text the entry contains, and parses
 * the text after YSOTools.EQUALSCHAR into that field. The result is handed to the callback, not
 * returned. The callback gets null when the string is shorter than two characters or when any step
 * throws.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Threading;

// Imports raw save data, converting it into SavedGame ScriptableObjects.

public static class  YSO {
	
	// Get the saved game file.
	public static void GetSavedGame (int slot, Action<SavedGame> f){}
	public static void RawSaveToSave(string rawSave, Action<SavedGame> f){
		// An empty or one-character string skips parsing and reaches f(null) below.
		if (rawSave.Length > 1) { //If there is a save file

			SavedGame save = ScriptableObject.CreateInstance<SavedGame>(); // Create the save
			string[] writeInSplitNames = YSOTools.SplitContents(rawSave,YSOTools.SPLITCHAR);
			int tempI;
			try{
				for (int i = 0; i < writeInSplitNames.Length; i++){
					// Contains searches the whole entry, value included, and the first matching
					// branch in this else-if chain wins, so branch order decides which field an
					// entry fills.
					if(writeInSplitNames[i].Contains("glove")){
						save.glove = YSOTools.StringToBool(YSOTools.GetValueString(writeInSplitNames[i]));
					} else if (writeInSplitNames[i].Contains("blink")){
						save.blink = YSOTools.StringToBool(YSOTools.GetValueString(writeInSplitNames[i]));
					} else if (writeInSplitNames[i].Contains("suit")){
						save.suit = YSOTools.StringToBool(YSOTools.GetValueString(writeInSplitNames[i]));
					} else if (writeInSplitNames[i].Contains("staff")){
						save.staff = YSOTools.StringToBool(YSOTools.GetValueString(writeInSplitNames[i]));
					} else if (writeInSplitNames[i].Contains("defeatedBosses")){
						// TryParse sets tempI to 0 when the value does not parse, so a bad value
						// becomes (Boss)0 rather than aborting the import.
						int.TryParse( YSOTools.GetValueString( writeInSplitNames[i]), out tempI);
						save.defeatedBosses = (Boss) tempI;
					} else if (writeInSplitNames[i].Contains("openBarriers")){
						int.TryParse(YSOTools.GetValueString(writeInSplitNames[i]), out tempI);
						save.openBarriers = (Barrier) tempI;
					} else if (writeInSplitNames[i].Contains("orbsFound")){
						save.orbsFound = new BoolArray();
						save.orbsFound.AssignByString(YSOTools.GetValueString(writeInSplitNames[i]));
					} else if (writeInSplitNames[i].Contains("sceneIndex")){
						string nowVal = YSOTools.GetValueString(writeInSplitNames[i]);
						// Int32.Parse throws on a bad or missing value, and the catch below turns
						// that into a null result for the whole save, unlike the TryParse branches
						// above.
						int sceneIndex = Int32.Parse(nowVal);
						save.sceneIndex = sceneIndex;
					} else if (writeInSplitNames[i].Contains("checkpointIndex")){
						save.checkpointIndex = Int32.Parse(YSOTools.GetValueString(writeInSplitNames[i]));
					} else if (writeInSplitNames[i].Contains("timeMultiplier")){
						save.timeMultiplier = Int32.Parse(YSOTools.GetValueString(writeInSplitNames[i]));
					} else if (writeInSplitNames[i].Contains("blockedAmbiences")){
                      save.blockedAmbiences = new List<string>();
                        // Every '{'-separated segment after the key is returned, so
                        // "blockedAmbiences{a{b" adds "a" and "b".
                        string[] blStrings = YSOTools.GetValueStringList(writeInSplitNames[i]);
                        for (int j = 0; j < blStrings.Length; j++) {
                            save.blockedAmbiences.Add(blStrings[j]);
                        }
					} else if (writeInSplitNames[i].Contains("scenesOnMap")){
						save.scenesOnMap = new BoolArray();
						save.scenesOnMap.AssignByString(YSOTools.GetValueString(writeInSplitNames[i]));
					} else if (writeInSplitNames[i].Contains("secretSceneExtensionsOnMap")){
						// Entries of 31 characters or fewer leave this field as it was on the new
						// instance.
						if(writeInSplitNames[i].Length > 31){ // Earlier saves will assume the null OFF if not found
							save.secretSceneExtensionsOnMap = new BoolArray();
							save.secretSceneExtensionsOnMap.AssignByString(YSOTools.GetValueString(writeInSplitNames[i]));
						}
					}else if (writeInSplitNames[i].Contains("gameComplete")){ // Earlier saves will assume the null OFF if not found
						// Entries of 14 characters or fewer leave gameComplete as it was on the
						// new instance.
						if(writeInSplitNames[i].Length > 14){ 
							save.gameComplete = YSOTools.StringToBool(YSOTools.GetValueString(writeInSplitNames[i]));
						}					
					}
				}

				// The callback runs inside the try, so an exception thrown by f itself is caught
				// and f is then called a second time with null.
				f(save);
				return;
			} catch (Exception e) {
				Debug.LogWarning("Error Importing Save" + e);
				f(null);
				return;
			}
		}
		f(null);
	}

	// Write the saved game to a save slot.
	public static void SaveToFile (SavedGame save, int slot) { SaveToFile(save, slot, false); }
	public static void SaveToFile (SavedGame save, int slot, bool immediate) {}
}
