/*
 * Three color modes, with Standard at zero and None last at two.
 */
using System;

[Serializable]
public enum SpriteBatcherColorMode
{
	Standard,
	SingleTintColor,
	None
}
