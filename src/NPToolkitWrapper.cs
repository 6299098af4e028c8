/*
 * Stub hooks: both queries return false and Update does nothing.
 */
using System;

[Serializable]
public class NPToolkitWrapper
{
	public static bool Featured() => false;
	
	public static bool Init() => false;
	
	public static void Update()
	{
	}
}
