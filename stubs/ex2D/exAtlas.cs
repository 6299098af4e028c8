// Stand-in for ex2D's exAtlas (the ex2D sprite plug-in): the list of sprite elements packed in one texture.
using System;
using UnityEngine;

[Serializable]
public class exAtlas : ScriptableObject
{
	[Serializable]
	public class Element
	{
		public int originalWidth;

		public int originalHeight;

		// Where the trimmed sprite sits in its original image, in pixels (y runs down).
		public Rect trimRect;
	}

	public Element[] elements = new Element[0];
}
