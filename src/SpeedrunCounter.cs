/*
 * Times a speedrun in whole seconds on a lazily created GameObject and publishes the outcome
 * through static fields. Start resets the counter and runs it. Cancel only marks the run invalid
 * and leaves it counting. End stops the counter, records whether the run stayed valid and the
 * elapsed seconds, then computes an MD5 signature from the saved orb count and the time.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[Serializable]
public class SpeedrunCounter : MonoBehaviour
{
	[NonSerialized]
	private static SpeedrunCounter _instance;

	[NonSerialized]
	public static bool completed;

	[NonSerialized]
	public static int result;

	[NonSerialized]
	public static string signature;

	private bool valid;

	private float seconds_cache;

	private int seconds;

	private bool running;

	private static SpeedrunCounter instance
	{
		get
		{
			// Creates the carrier object on first use, and again if the previous one has been
			// destroyed.
			if (!_instance)
			{
				GameObject val = new GameObject("[SpeedrunCounter]", typeof(SpeedrunCounter));
				_instance = val.GetComponent<SpeedrunCounter>();
			}
			return _instance;
		}
	}

	public static void StartSpeedrun()
	{
		instance.StartSpeedrunCounter();
	}

	public static void CancelSpeedrun()
	{
		instance.valid = false;
	}

	public static void EndSpeedrun()
	{
		instance.running = false;
		completed = instance.valid;
		result = instance.seconds;
		SavedGame.Load(delegate(SavedGameState s)
		{
			MD5 mD = MD5.Create();
			StringBuilder stringBuilder = new StringBuilder("Teslagrad:");
			stringBuilder.Append(s.orbsFound.NumTrue());
			stringBuilder.Append(":");
			stringBuilder.Append(result);
			// The hash is written as hex with the dashes removed. Signature is assigned only when
			// the SavedGame.Load callback runs.
			signature = BitConverter.ToString(mD.ComputeHash(Encoding.ASCII.GetBytes(stringBuilder.ToString()))).Replace("-", string.Empty);
		});
	}

	public static bool IsCompleted()
	{
		return completed;
	}

	public static string TimeString()
	{
		// Formats the time as hours:minutes:seconds; for example, 3725 seconds becomes 01:02:05.
		return TimeSpan.FromSeconds(result).ToString();
	}

	public static string Signature()
	{
		return signature;
	}

	private void StartSpeedrunCounter()
	{
		valid = true;
		running = true;
		seconds_cache = (float)0;
		seconds = 0;
	}

	public void Update()
	{
		if (running)
		{
			seconds_cache = seconds_cache + Time.deltaTime;
			// At most one second is added per frame. For example, 0.98 plus a 0.05 frame gives
			// 1.03, so seconds rises by one and 0.03 carries over.
			if (!((double)seconds_cache <= 1.0))
			{
				seconds_cache = seconds_cache - 1f;
				seconds = checked(seconds + 1);
			}
		}
	}
}
