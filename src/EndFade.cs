/*
 * Keeps a static list of every live EndFade, added in Awake and removed in OnDestroy, so FadeInAll
 * can call FadeInn on each one's fade.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class EndFade : MonoBehaviour {

	public Fade fade;

	[NonSerialized]
	public static List<EndFade> endFades = new List<EndFade>();

	public void Awake() {
		endFades.Add(this);
	}

	public void OnDestroy() {
		endFades.Remove(this);
	}

	public static void FadeInAll() {
		foreach (EndFade endFade in endFades)
			endFade.fade.FadeInn();
	}

}
