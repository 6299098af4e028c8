/*
 * Component with no fields or behaviour; only its type is present.
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class Climbable : MonoBehaviour
{
	public Climbable()
	{
	}
}
