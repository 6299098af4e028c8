using UnityEngine;
using System;
using YamlDotNet.RepresentationModel;
public static class YSOTools {
	[NonSerialized]
	public static readonly char SPLITCHAR = '@'; // Splits primary pairs
	[NonSerialized]
	public static readonly char EQUALSCHAR = '{'; // Splits key and value pairs

	/// <summary>
	/// Split always returns at least one element, so the result is never empty; every piece is
	/// trimmed.
	/// </summary>
	public static string[] SplitContents(string txt, char delim){
		string[] split = txt.Split(delim);
		for (int i = 0; i < split.Length; i++) {
			split[i] = split[i].Trim();
		}
		return split;
	}

	// "True" = return true, otherwise false.
	public static bool StringToBool(string str){
		bool b = false;
		// This is a substring test, so any value containing "True" counts; a null value throws.
		if (str.Contains("True")){
			b = true;
		}
		return b;
	}


	// Takes in a string that is a raw converted save game
	// and extracts the value from the value separator char.
	public static string GetValueString(string str){
		// Only the text between the first and second '{' is returned; a piece with no '{' gives
		// null.
		string[] s = SplitContents(str, EQUALSCHAR);
		if (s.Length > 1) {
			return s[1];
		} else {
			return null;
		}
	}
		
	// For returning an array of strings within the value pair.
	public static string[] GetValueStringList(string str){
		string[] arr = SplitContents(str, EQUALSCHAR);
		// A piece without '{' yields an empty array; otherwise every piece after the key is kept.
		string[] newStrArr = new string[arr.Length - 1];
		for (int i = 0; i < arr.Length-1; i++){
			newStrArr[i] = arr[i+1];
		}
		return newStrArr;
	}
}
