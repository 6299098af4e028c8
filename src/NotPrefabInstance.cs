/*
 * Has no behaviour of its own: its only member is an empty Update, which ExecuteInEditMode lets
 * run in the editor as well.
 */
using System;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class NotPrefabInstance : MonoBehaviour
{
	public void Update()
	{
	}
}
