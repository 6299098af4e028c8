/*
 * Glow subtype that adds no members of its own.
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class CircularGlow : Glow
{
	public CircularGlow()
	{
	}
}
