using System;
using System.Collections.Generic;

/// <summary>
/// The ambience sets, looked up by name.
/// </summary>
[Serializable]
public class AmbienceDatabase
{
	public List<AmbienceSet> sets = new List<AmbienceSet>();

	public bool TryGetValue(string name, out AmbienceSet set)
	{
		foreach (AmbienceSet s in sets)
		{
			if (s.name == name)
			{
				set = s;
				return true;
			}
		}
		set = null;
		return false;
	}
}
