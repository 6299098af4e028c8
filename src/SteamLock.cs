/*
 * Keeps a single Steam-owning object alive. The first instance to wake while Steam is featured,
 * initialized and not restarting becomes the holder, adds a PersistentInGameTime component and
 * drives Steam.Update. Any other instance destroys its own GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class SteamLock : MonoBehaviour
{
	[NonSerialized]
	protected static SteamLock slock;

	public void Awake()
	{
		if (!slock && Steam.Featured() && Steam.Init() && !Steam.restarting)
		{
			slock = this;
			gameObject.AddComponent("PersistentInGameTime");
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public void Update()
	{
		if (slock == this)
		{
			Steam.Update();
		}
	}

	public void OnApplicationQuit()
	{
		// Only the lock holder shuts Steam down, whether on quit or on destruction.
		if (slock == this)
		{
			Steam.Shutdown();
		}
		enabled = false;
	}

	public void OnDestroy()
	{
		if (slock == this)
		{
			Steam.Shutdown();
		}
	}
}
