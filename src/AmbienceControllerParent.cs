using System;
using UnityEngine;

/// <summary>
/// The object that holds one AmbienceController child per AmbienceControllerIndex and keeps them
/// across level loads.
/// </summary>
[Serializable]
public class AmbienceControllerParent : MonoBehaviour
{
	public AmbienceController[] CreateControllers()
	{
		DontDestroyOnLoad(gameObject);
		string[] names = Enum.GetNames(typeof(AmbienceControllerIndex));
		AmbienceController[] controllers = new AmbienceController[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			GameObject child = new GameObject(names[i]);
			child.transform.parent = transform;
			controllers[i] = child.AddComponent<AmbienceController>();
			controllers[i].index = (AmbienceControllerIndex)i;
		}
		return controllers;
	}
}
