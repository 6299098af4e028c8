/*
 * Only member is Destroy, so every default-initialized value already selects it.
 */
using System;

[Serializable]
public enum GameEventRespondType
{
	Destroy
}
