/*
 * Static entry point for Steam features. Its achievement, update and shutdown methods have empty
 * bodies, and Init and Featured always return false.
 */
using System;
using System.Runtime.InteropServices;

[Serializable]
public class Steam
{
	private const uint FullGameAppID = 0u;

	private const uint DemoAppID = 0u;

	/// <summary>
	/// SteamLock reads this flag and refuses to take the lock while it is true.
	/// </summary>
	[NonSerialized]
	public static bool restarting;

	public static uint appID
	{
		get
		{
			// Chooses the demo app ID when BuildConfig.demo is set and the full-game ID otherwise.
			return (!BuildConfig.demo) ? FullGameAppID : DemoAppID;
		}
	}

	public static void Achievement(string id)
	{
	}

	public static bool Featured()
	{
		return false;
	}

	public static void CheckAchievements()
	{
	}

	public static bool Init()
	{
		return false;
	}

	public static void Shutdown()
	{
	}

	public static void Update()
	{
	}

	[DllImport("SteamworksNative", EntryPoint = "Services_RestartAppIfNecessary")]
	private static extern bool Services_RestartAppIfNecessary(uint ownAppID);

	private static void Hack1()
	{
		Hack2();
	}

	private static void Hack2()
	{
		Hack1();
		Services_RestartAppIfNecessary(0u);
	}
}
