/*
 * Static Log calls queue text with an expiry time on a component created on a new GameObject when
 * first needed; OnGUI draws every queued line, then drops expired ones.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class OnScreenDebugMessage {
	public string message;
	public float endTime;
}

[Serializable]
public class OnScreenDebug : MonoBehaviour {
	[NonSerialized]
	private static OnScreenDebug _debugDisplay;
	private static OnScreenDebug debugDisplay {
		get {
			if(!_debugDisplay) {
				var go = new GameObject("[OnScreenDebug]", typeof(OnScreenDebug));
				_debugDisplay = go.GetComponent<OnScreenDebug>();
			}

			return _debugDisplay;
		}
	}

	protected List<OnScreenDebugMessage> messages;

	public OnScreenDebug() {
		messages = new List<OnScreenDebugMessage>();
	}

	public static void Log(string message) {Log(message, 2f);}

	/// <summary>
	/// Duration is in real seconds, unaffected by timeScale; the short overload uses 2.
	/// </summary>
	public static void Log(string message, float duration) {
		debugDisplay.messages.Add(new OnScreenDebugMessage { message = message, endTime = Time.realtimeSinceStartup + duration});
	}

	public void OnGUI() {
		foreach(var message in messages)
			GUILayout.Label(message.message);

		messages.RemoveAll(m => m.endTime < Time.realtimeSinceStartup);
	}
}
