/*
 * Square or circular field shape, with Square as the zero default.
 */
using System;

[Serializable]
public enum FieldShape
{
	Square,
	Circular
}
