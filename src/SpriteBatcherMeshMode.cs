/*
 * Three mesh modes; BatchWithTilingSupport is zero and therefore the default value.
 */
using System;

[Serializable]
public enum SpriteBatcherMeshMode
{
	BatchWithTilingSupport,
	OneClonePerMesh,
	BatchWithSingleMaterial
}
