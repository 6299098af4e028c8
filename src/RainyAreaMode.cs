/*
 * Rainy area scope: Dual, Graphical or Audible, with Dual as the zero default.
 */
using System;

[Serializable]
public enum RainyAreaMode
{
	Dual,
	Graphical,
	Audible
}
