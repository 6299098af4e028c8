/*
 * Batch type where Invalid is zero, so an unset value reads as Invalid, not None.
 */
using System;

[Serializable]
public enum SimpleChildBatchType
{
	Invalid,
	Main,
	SubMesh,
	None
}
