// Stand-in for ex2D's exSpriteBase (the ex2D sprite plug-in): a plane with a scale.
using System;
using UnityEngine;

[Serializable]
public class exSpriteBase : exPlane
{
	public Vector2 scale = Vector2.one;
}
