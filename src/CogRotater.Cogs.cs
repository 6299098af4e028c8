using System;
using UnityEngine;

public partial class CogRotater
{
	/// <summary>
	/// The cogs turned as the object moves along x, each with its own degrees per unit; set in the
	/// inspector.
	/// </summary>
	[SerializeField]
	private Cog[] cogs = new Cog[0];
}
