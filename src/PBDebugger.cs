/*
 * Logs the game time in seconds each time a push-button event arrives, so that events can be
 * traced.
 */
using System;
using UnityEngine;

[Serializable]
public class PBDebugger : MonoBehaviour, IPBListener {
	public virtual void OnPushButton() {
		Debug.Log(new System.Text.StringBuilder("PushButton at ").Append(Time.time).Append(" seconds!").ToString(), this);
	}	
}
