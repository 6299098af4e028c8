/*
 * Supplies priority numbers for Unity audio sources. Categories such as music and menu get fixed
 * values. World sounds get distance-based values that grow larger the farther they are from the
 * player. Each distance method compares the squared distance to Player.player against squared
 * radii, avoiding a square root, and falls back to its farthest value when there is no player.
 */
using System;
using UnityEngine;

public static class SoundPriority
{
	[NonSerialized]
	public static int Music;

	[NonSerialized]
	public static int Ambience;

	[NonSerialized]
	public static int Menu;

	[NonSerialized]
	public static int PlayerPriority;

	[NonSerialized]
	public static int Default;

	static SoundPriority()
	{
		Music = 72;
		Ambience = 80;
		Menu = 84;
		PlayerPriority = 88;
		Default = 128;
	}

	public static int NearbyObject(Vector3 p)
	{
		// Thresholds 9 and 25 are radii of 3 and 5 units. Inside 3 units gives 96, inside 5 gives
		// 97, and anything farther gives 98.
		if (Player.player)
		{
			float sqrDistance = (Player.player.transform.position - p).sqrMagnitude;
			if (sqrDistance < 9f)
			{
				return 96;
			}
			if (sqrDistance < 25f)
			{
				return 97;
			}
			if (!(sqrDistance < 100f))
			{
				return 98;
			}
			return 98;
		}
		return 98;
	}

	public static int Cog(Vector3 p)
	{
		if (Player.player)
		{
			float sqrDistance = (Player.player.transform.position - p).sqrMagnitude;
			// Within 5 units (squared 25), a cog gets 132; otherwise it gets 133.
			return (!(sqrDistance < 25f)) ? 133 : 132;
		}
		return 133;
	}

	public static int Impact(Vector3 p)
	{
		if (Player.player)
		{
			float sqrDistance = (Player.player.transform.position - p).sqrMagnitude;
			if (sqrDistance < 1f)
			{
				return 136;
			}
			if (sqrDistance < 4f)
			{
				return 137;
			}
			if (!(sqrDistance < 25f))
			{
				return 139;
			}
			return 138;
		}
		return 139;
	}

	public static int Loop(Vector3 p)
	{
		if (Player.player)
		{
			float sqrDistance = (Player.player.transform.position - p).sqrMagnitude;
			// Radii of 1, 2, 5, 10 and 20 units map to 138 through 142. For example, a squared
			// distance of 50 (about 7 units) fails the 25 test and passes the 100 test, giving
			// 141.
			if (sqrDistance < 1f)
			{
				return 138;
			}
			if (sqrDistance < 4f)
			{
				return 139;
			}
			if (sqrDistance < 25f)
			{
				return 140;
			}
			if (sqrDistance < 100f)
			{
				return 141;
			}
			if (!(sqrDistance < 400f))
			{
				return 143;
			}
			return 142;
		}
		return 143;
	}
}
