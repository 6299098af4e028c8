using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the touch buttons and touch listeners of the WiiU GamePad screen. Listeners are locked
/// while their screen is hidden. When the controller goes, everything registered is told so that
/// it can wait for the next one.
/// </summary>
[Serializable]
public class TouchController : MonoBehaviour
{
	[NonSerialized]
	public static TouchController controller;

	private List<TouchButton> buttons = new List<TouchButton>();
	private List<TouchControllerListenerCache> caches = new List<TouchControllerListenerCache>();
	private List<GameObject> listeners = new List<GameObject>();

	[NonSerialized]
	public bool listenersLocked;

	public void Awake()
	{
		controller = this;
	}

	public void AddButton(TouchButton button)
	{
		if (!buttons.Contains(button)) buttons.Add(button);
	}

	public void AddListenersFromCache(TouchControllerListenerCache cache, GameObject[] listenerObjects)
	{
		if (!caches.Contains(cache)) caches.Add(cache);
		listeners.AddRange(listenerObjects);
		listenersLocked = false;
	}

	public void LockAllListeners()
	{
		listenersLocked = true;
	}

	public void OnDestroy()
	{
		if (controller == this) controller = null;
		foreach (TouchButton b in buttons)
			if (b) b.OnControllerDestroyed();
		foreach (TouchControllerListenerCache c in caches)
			if (c) c.OnControllerDestroyed();
	}
}
