// Stand-in for ex2D's exPlane (the ex2D sprite plug-in): the base of every ex2D sprite; nothing is drawn.
using System;
using UnityEngine;

[Serializable]
public class exPlane : MonoBehaviour
{
	public Vector2 offset = Vector2.zero;

	public Camera renderCamera;

	Rect bounds;

	// The sprite's rectangle in local space, as the last Commit worked it out.
	public Rect boundingRect
	{
		get { return bounds; }
		protected set { bounds = value; }
	}

	public virtual void Commit()
	{
		bounds = new Rect(offset.x, offset.y, 0f, 0f);
	}
}
