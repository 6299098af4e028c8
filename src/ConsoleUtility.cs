/*
 * Console hooks: Rumble does nothing and DebugKeyDown returns false.
 */
using UnityEngine;
using System;

[Serializable]
public class ConsoleUtility {
	public static void Rumble(byte[] data, int bitCount) {
	}

	public static bool DebugKeyDown() {
		return false;
	}
}
