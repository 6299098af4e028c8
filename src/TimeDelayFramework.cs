using System;
using System.Collections.Generic;
using System.Linq;
using Boo.Lang;
using UnityEngine;

/// <summary>
/// Calls made after a delay in real seconds, so they also run while the game is paused (time
/// scale 0). Calls added under an id can be cancelled together. A hidden object ticks them each
/// frame; it is created with the first call and kept across level loads.
/// </summary>
public static class TimeDelayFramework
{
	private class DelayedCall
	{
		public float time;
		public int id;
		public Action action;
	}

	private static System.Collections.Generic.List<DelayedCall> calls = new System.Collections.Generic.List<DelayedCall>();
	private static int lastUniqueInt;
	private static Ticker ticker;

	public static int GetNextUniqueInt()
	{
		return ++lastUniqueInt;
	}

	public static void Add(float delay, Action action)
	{
		AddWithId(delay, 0, action);
	}

	public static void Add(float delay, ICallable callable)
	{
		AddWithId(delay, 0, callable);
	}

	public static void AddWithId(float delay, int id, ICallable callable)
	{
		AddWithId(delay, id, delegate { callable.Call(new object[0]); });
	}

	public static void AddWithId(float delay, int id, Action action)
	{
		if (!ticker)
		{
			// Calls left from a ticker that is gone belonged to a game that no longer runs.
			calls.Clear();
			var go = new GameObject("[TimeDelayFramework]", typeof(Ticker));
			UnityEngine.Object.DontDestroyOnLoad(go);
			ticker = go.GetComponent<Ticker>();
		}
		calls.Add(new DelayedCall { time = Time.realtimeSinceStartup + delay, id = id, action = action });
	}

	public static void StopAllWithIdent(int id)
	{
		calls.RemoveAll(c => c.id == id);
	}

	/// <summary>
	/// Runs every due call, earliest first. A call may add or cancel others; cancelled ones are
	/// skipped and new ones wait for a later frame.
	/// </summary>
	private static void Tick()
	{
		float now = Time.realtimeSinceStartup;
		var due = calls.Where(c => c.time <= now).OrderBy(c => c.time).ToArray();
		foreach (DelayedCall c in due)
		{
			if (calls.Remove(c))
				c.action();
		}
	}

	public class Ticker : MonoBehaviour
	{
		public void Update()
		{
			Tick();
		}
	}
}
