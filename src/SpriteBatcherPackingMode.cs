/*
 * Packing is Padded or Simple, with Padded as the zero default.
 */
using System;

[Serializable]
public enum SpriteBatcherPackingMode
{
	Padded,
	Simple
}
