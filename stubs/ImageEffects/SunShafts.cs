// Stand-in for Unity's standard-asset SunShafts post effect: nothing is drawn.
using UnityEngine;

public class SunShafts : PostEffectsBase
{
	// The light source the shafts would radiate from.
	public Transform sunTransform;
}
