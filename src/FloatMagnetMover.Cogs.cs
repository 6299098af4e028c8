using UnityEngine;

public partial class FloatMagnetMover {
	/// <summary>
	/// The cogs turned as the platform moves along x, each with its own degrees per unit; set in
	/// the inspector.
	/// </summary>
	[SerializeField]
	Cog[] cogs = new Cog[0];
}
