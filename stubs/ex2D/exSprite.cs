// Stand-in for ex2D's exSprite (the ex2D sprite plug-in): shows one element of an atlas; here it only keeps
// which element and works out its bounding rectangle, nothing is drawn.
using System;
using UnityEngine;

[Serializable]
public class exSprite : exSpriteBase
{
	public exAtlas atlas;

	public int index = -1;

	public void SetSprite(exAtlas atlas, int index)
	{
		SetSprite(atlas, index, true);
	}

	// commit: work out the bounding rectangle now (else at the next Commit).
	public void SetSprite(exAtlas atlas, int index, bool commit)
	{
		this.atlas = atlas;
		this.index = index;
		if (commit) Commit();
	}

	// The trimmed part of the element, centred as the atlas places it in the original image (y runs down there).
	public override void Commit()
	{
		if (atlas == null || atlas.elements == null || index < 0 || index >= atlas.elements.Length)
		{
			base.Commit();
			return;
		}
		exAtlas.Element element = atlas.elements[index];
		Rect trim = element.trimRect;
		Vector2 trimCenter = new Vector2((trim.xMin + trim.xMax) / 2f, element.originalHeight - (trim.yMin + trim.yMax) / 2f);
		Vector2 half = new Vector2(element.originalWidth, element.originalHeight) * 0.5f;
		Vector2 center = offset + Vector2.Scale(scale, trimCenter - half);
		Vector2 size = Vector2.Scale(scale, new Vector2(trim.width, trim.height));
		boundingRect = new Rect(center.x - size.x / 2f, center.y - size.y / 2f, size.x, size.y);
	}
}
