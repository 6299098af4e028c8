/*
 * Cornerbound that requires a BoxCollider and adds nothing else.
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
[RequireComponent(typeof(BoxCollider))]
public class Edge : Cornerbound
{
	public Edge()
	{
	}
}
