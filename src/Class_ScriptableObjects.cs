/*
 * Declares a serializable ScriptableObject holding three flags, with placeNewUnderScene starting
 * true, plus two empty components.
 */
using UnityEngine;
using System;

[Serializable]
public class ZPositionLocker : ScriptableObject
{
	public bool zLocking; 
	public bool placeNewUnderScene;
	public bool selectsNewObjects;
	public ZPositionLocker()
	{
		this.placeNewUnderScene = true;
	}
}

[Serializable]
public class Tag : MonoBehaviour {}

[Serializable]
public class Tag2 : MonoBehaviour {}
