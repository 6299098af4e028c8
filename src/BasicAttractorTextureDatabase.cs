using System;
using System.Collections.Generic;

/// <summary>
/// The box material sets, looked up by size name.
/// </summary>
[Serializable]
public class BasicAttractorTextureDatabase
{
	public List<BasicAttractorTextureSet> sets = new List<BasicAttractorTextureSet>();

	public bool TryGetValue(string name, out BasicAttractorTextureSet set)
	{
		foreach (BasicAttractorTextureSet s in sets)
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
