/*
 * Builds a glow texture and a matching local scale for this object from its parent's aspect ratio.
 * The texture is widened along the parent's longer axis and has a solid core rectangle. Its border
 * alpha comes from supersampled MathOfMagnets strengths, normalized by the strongest value and
 * mirrored point-symmetrically. AdaptToNewShape applies the same scale without building a texture.
 */
using System;
using UnityEngine;

[Serializable]
public class SquareGlow : Glow
{
	public int resolution;

	[NonSerialized]
	private static float relativeCoreSize = 1f / 16f;

	public SquareGlow()
	{
		resolution = 64;
	}

	/// <summary>
	/// Averages strength over a steps-by-steps grid at unit offsets from anchor. The checked
	/// product throws on overflow.
	/// </summary>
	public float Average(Vector2 anchor, int steps, Vector2 center, Vector2 dim)
	{
		float output = 0f;
		for (int xs = 0; xs < steps; xs++)
		{
			for (int v = 0; v < steps; v++)
			{
				Vector2 pos = anchor + new Vector2((float)xs, (float)v);
				float strength = MathOfMagnets.AttractionStrengthOfBody(pos, center, dim);
				output += strength / (float)checked(steps * steps);
			}
		}
		return output;
	}

	public Vector2 SufficientlyLargerSize(int fullSize)
	{
		Vector3 local = transform.parent.localScale;
		// For equal scales the y branch runs with aspect 1, which only rounds fullSize up to even.
		return (!Wide(local)) ? new Vector2(fullSize, SufficientlyLargerResolution(local.y, local.x, fullSize)) : new Vector2(SufficientlyLargerResolution(local.x, local.y, fullSize), fullSize);
	}

	public float SufficientlyLargerAspect(float large, float small)
	{
		float shift = large / small - 1f;
		// Example: large 2 and small 1 give 1 + 1/16 = 1.0625.
		return 1f + relativeCoreSize * shift;
	}

	public float SufficientlyLargerResolution(float large, float small, int fullSize)
	{
		float s = (float)fullSize * SufficientlyLargerAspect(large, small);
		int q = 2;
		// Rounded up to an even number: fullSize 64 with aspect 1.0625 gives 68.
		return (float)(q * Mathf.Ceil(s / (float)q));
	}

	public bool Wide(Vector2 t)
	{
		return t.x > t.y;
	}

	public Vector2 TextureResolution()
	{
		Vector3 local = transform.parent.localScale;
		Vector2 output = new Vector2((float)resolution, (float)resolution);
		// A square parent returns resolution unchanged, without rounding.
		if (local.x == local.y)
		{
			return output;
		}
		if (Wide(local))
		{
			output.x = SufficientlyLargerResolution(local.x, local.y, resolution);
		}
		else
		{
			output.y = SufficientlyLargerResolution(local.y, local.x, resolution);
		}
		return output;
	}

	public void AdaptToNewShape()
	{
		Transform parent = base.transform.parent;
		Vector3 local = parent.localScale;
		Vector3 scale = Vector3.one;
		if (local.x != local.y)
		{
			if (Wide(local))
			{
				scale.x = local.y / local.x * SufficientlyLargerAspect(local.x, local.y);
			}
			else
			{
				scale.y = local.x / local.y * SufficientlyLargerAspect(local.y, local.x);
			}
		}
		// The scale vector is rotated by localRotation before the 16x factor. For a 2:1 parent,
		// scale.x = 0.5 * 1.0625, giving (8.5, 16, 16).
		base.transform.localScale = 16f * (base.transform.localRotation * scale);
	}

	public Texture2D GenerateTexture()
	{
		Transform parent = base.transform.parent;
		Vector3 local = parent.localScale;
		// Strengths are sampled at 4x4 per pixel in this supersampled space.
		Vector2 supersampledSize = new Vector2((float)checked(resolution * 4), (float)checked(resolution * 4));
		Vector2 size = new Vector2((float)resolution, (float)resolution);
		Vector3 scale = Vector3.one;
		int samples = 4;
		double relativeMargin = 0.5 * (1 - relativeCoreSize);
		// The margin stays fixed while size grows, so a 68x64 texture gets a core 8 pixels wide
		// and 4 pixels high.
		double margin = relativeMargin * resolution;
		if (local.x != local.y)
		{
			if (Wide(local))
			{
				size.x = SufficientlyLargerResolution(local.x, local.y, resolution);
				supersampledSize.x = size.x * samples;
				scale.x = local.y / local.x * SufficientlyLargerAspect(local.x, local.y);
			}
			else
			{
				size.y = SufficientlyLargerResolution(local.y, local.x, resolution);
				supersampledSize.y = size.y * samples;
				scale.y = local.x / local.y * SufficientlyLargerAspect(local.y, local.x);
			}
		}
		base.transform.localScale = 16f * (base.transform.localRotation * scale);

		Texture2D texture = new Texture2D((int)size.x, (int)size.y, TextureFormat.ARGB32, false);
		Vector2 lowCorner = new Vector2((float)margin, (float)margin);
		Vector2 highCorner = size - lowCorner;
		Vector2 center = supersampledSize * 0.5f;
		// The core dimensions are in supersampled units, matching center and the sample anchors.
		Vector2 coreDimensions = (highCorner - lowCorner) * (float)samples;
		Vector2 half = new Vector2(0.5f, 0.5f);
		float strongest = MathOfMagnets.StrongestAttractionStrengthNearBody(coreDimensions, half);

		Action<int, int, float> setPixel = delegate(int x, int y, float s)
		{
			texture.SetPixel(x, y, new Color(1f, 1f, 1f, s));
		};
		Action<int, int, float> setSymmetricPixel = delegate(int x, int y, float s)
		{
			setPixel(x, y, s);
			// Mirrors through the texture center, so each border pixel is computed only once for
			// two positions.
			setPixel((int)(size.x - 1 - x), (int)(size.y - 1 - y), s);
		};
		Func<int, int, float> sample = delegate(int x, int y)
		{
			// The +0.5 puts each subsample at the center of its supersampled cell.
			Vector2 anchor = new Vector2((float)x, (float)y) * (float)samples + new Vector2(0.5f, 0.5f);
			return Average(anchor, samples, center, coreDimensions) / strongest;
		};

		for (int x = (int)lowCorner.x; x < (int)highCorner.x; x++)
		{
			for (int y = (int)lowCorner.y; y < (int)highCorner.y; y++)
			{
				setPixel(x, y, 1f);
			}
		}
		// The left strip and the bottom strip, together with their mirrors, cover the whole border
		// around the core.
		for (int x = 0; x < (int)lowCorner.x; x++)
		{
			for (int y = 0; y < (int)highCorner.y; y++)
			{
				setSymmetricPixel(x, y, sample(x, y));
			}
		}
		for (int x = (int)lowCorner.x; x < (int)size.x; x++)
		{
			for (int y = 0; y < (int)lowCorner.y; y++)
			{
				setSymmetricPixel(x, y, sample(x, y));
			}
		}
		// Apply uploads the SetPixel changes to the GPU texture.
		texture.Apply();
		return texture;
	}
}
