// Stand-in for the game's copy of Unity's standard-asset SepiaToneEffect (with an effectAmount added): nothing is drawn.
using UnityEngine;

public class SepiaToneEffect : ImageEffectBase
{
	// How strongly the sepia tone would be mixed in, 0 (none) to 1 (full).
	public float effectAmount = 1f;
}
