using System;
using System.Collections.Generic;

/// <summary>
/// The achievement that finding each orb unlocks; an orb's achievement id is its name.
/// </summary>
public static class OrbRegister
{
	[NonSerialized]
	private static Dictionary<Orb, string> achievements;

	public static void Load()
	{
		if (achievements != null)
			return;
		achievements = new Dictionary<Orb, string>();
		foreach (Orb orb in Enum.GetValues(typeof(Orb)))
			achievements[orb] = orb.ToString();
	}

	public static string GetAchievement(Orb orb)
	{
		Load();
		return achievements[orb];
	}
}
