/*
 * Resamples a sprite animation's per-frame sprite offsets and sizes at a fixed sampleTime step.
 * The constructor derives each frame's trimmed size and trimmed-center offset from its atlas
 * element. Sampled turns them into timed key nodes with tangents and interpolates x and y
 * separately. MoveNext advances the position and size sequences together, and it must return true
 * before GetPosition and GetSize read the current pair.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FrameInterpolation
{
	[System.Serializable]
	private class RawNode
	{
		protected Vector2 _value;
		protected float _time;

		public Vector2 value
		{
			get { return this._value; }
			set { this._value = value; }
		}

		public float time
		{
			get { return this._time; }
			set { this._time = value; }
		}
	}

	[System.Serializable]
	private class Node : RawNode
	{
		protected Vector2 _tangent;

		public Vector2 tangent
		{
			get { return this._tangent; }
			set { this._tangent = value; }
		}
	}

	private delegate Vector2 Interpolator(Node a, Node b, float t);

	public double longFrame;

	public Interpolation positionInterpolation;

	public Interpolation sizeInterpolation;

	public float sampleTime;

	private List<Vector2> sampledPositions;

	private List<Vector2> sampledSizes;

	private IEnumerator positionEnumerator;

	private IEnumerator sizeEnumerator;

	/// <summary>
	/// Both sample lists are built here, so later changes to sampleTime or the interpolation fields
	/// do not affect them.
	/// </summary>
	public FrameInterpolation(exSpriteAnimState animation, float sampleLength, Vector2 scale, Vector2 offset)
	{
		// 0.08 seconds; Sampled splits frames longer than this into several key nodes.
		longFrame = 80.0 / 1000.0;
		positionInterpolation = Interpolation.Linear;
		sizeInterpolation = Interpolation.Linear;
		sampleTime = sampleLength;
		List<float> frameTimes = new List<float>(animation.frameTimes);
		List<exSpriteAnimClip.FrameInfo> frameInfos = new List<exSpriteAnimClip.FrameInfo>(animation.clip.frameInfos);
		List<Vector2> frameSizes = frameInfos.ConvertAll(delegate(exSpriteAnimClip.FrameInfo fi)
		{
			Rect trimRect = fi.atlas.elements[fi.index].trimRect;
			return Vector2.Scale(scale, new Vector2(trimRect.width, trimRect.height));
		});
		List<Vector2> framePositions = frameInfos.ConvertAll(delegate(exSpriteAnimClip.FrameInfo fi)
		{
			exAtlas.Element element = fi.atlas.elements[fi.index];
			Rect trimRect = element.trimRect;
			// The trim center's y is reflected against originalHeight before it is compared with
			// the untrimmed center.
			Vector2 trimCenter = new Vector2((trimRect.xMin + trimRect.xMax) / 2f, element.originalHeight - (trimRect.yMin + trimRect.yMax) / 2f);
			Vector2 halfSize = new Vector2((float)element.originalWidth, (float)element.originalHeight) * 0.5f;
			// Example: with a 64x64 original and a trim rect spanning x 8..40 and y 0..32,
			// trimCenter is (24, 48), halfSize is (32, 32), and the offset is scale times (-8,
			// 16), plus offset.
			return offset + Vector2.Scale(scale, trimCenter - halfSize);
		});
		List<float> frameLengths = frameInfos.ConvertAll(delegate(exSpriteAnimClip.FrameInfo fi)
		{
			return fi.length;
		});
		// Both interpolation fields were set to Linear above, so this passes InterpolateLinear.
		sampledPositions = Sampled(frameTimes, frameLengths, framePositions, InterpolationMethod(positionInterpolation));
		sampledSizes = Sampled(frameTimes, frameLengths, frameSizes, InterpolationMethod(sizeInterpolation));
		positionEnumerator = sampledPositions.GetEnumerator();
		sizeEnumerator = sampledSizes.GetEnumerator();
	}

	public bool MoveNext()
	{
		// The size enumerator advances only if the position one did, so the method returns false
		// as soon as either list is exhausted.
		bool ret = positionEnumerator.MoveNext();
		if (ret)
		{
			ret = sizeEnumerator.MoveNext();
		}
		return ret;
	}

	public Vector2 GetPosition()
	{
		return (Vector2)positionEnumerator.Current;
	}

	public Vector2 GetSize()
	{
		return (Vector2)sizeEnumerator.Current;
	}

	private Vector2 InterpolateLinear(Node a, Node b, float t)
	{
		return (1 - t) * a.value + t * b.value;
	}

	/// <summary>
	/// Cubic Hermite basis: at t=0 it gives a.value and at t=1 it gives b.value, with the tangents
	/// weighted as given.
	/// </summary>
	private Vector2 InterpolateHermite(Node a, Node b, float t)
	{
		return (2 * (float)System.Math.Pow((double)t, (double)3) - 3 * (float)System.Math.Pow((double)t, (double)2) + 1) * a.value + ((float)System.Math.Pow((double)t, (double)3) - 2 * (float)System.Math.Pow((double)t, (double)2) + t) * a.tangent + (-2 * (float)System.Math.Pow((double)t, (double)3) + 3 * (float)System.Math.Pow((double)t, (double)2)) * b.value + ((float)System.Math.Pow((double)t, (double)3) - (float)System.Math.Pow((double)t, (double)2)) * b.tangent;
	}

	private Interpolator InterpolationMethod(Interpolation i)
	{
		Interpolation interpolation = i;
		switch (interpolation)
		{
		case Interpolation.Linear:
			return new Interpolator(InterpolateLinear);
		case Interpolation.Hermite:
			return new Interpolator(InterpolateHermite);
		// Any other value yields a null interpolator.
		default:
			return null;
		}
	}

	private List<Vector2> Sampled(List<float> frameTimes, List<float> frameLengths, List<Vector2> frameValues, Interpolator interpolate)
	{
		// frameValues and frameTimes must be non-empty. The node list always begins with a node at
		// time 0 and ends with one at the last frame time, so it holds at least two nodes.
		List<RawNode> rawNodes = new List<RawNode>();
		RawNode firstRaw = new RawNode();
		firstRaw.time = 0;
		firstRaw.value = frameValues[0];
		rawNodes.Add(firstRaw);

		int frameCount = System.Math.Min(frameTimes.Count, System.Math.Min(frameLengths.Count, frameValues.Count));
		for (int k = 0; k < frameCount; k++)
		{
			float frameTime = frameTimes[k];
			float frameLength = frameLengths[k];
			Vector2 frameValue = frameValues[k];
			// frameTime acts as the end time of frame k. Example: length 0.2 gives 0.2/0.08 = 2.5,
			// ceil 3, so 2 step nodes at 1/3 and 2/3 of the frame, both with the frame's value.
			if (!(frameLength <= longFrame))
			{
				float steps = Mathf.Ceil((float)(frameLength / longFrame)) - 1f;
				int stepCount = (int)steps;
				for (int step = 0; step < stepCount; step++)
				{
					RawNode stepNode = new RawNode();
					stepNode.time = frameTime - frameLength + frameLength * (step + 1) / (steps + 1);
					stepNode.value = frameValue;
					rawNodes.Add(stepNode);
				}
			}
			else
			{
				// A short frame gets one node at its midpoint.
				RawNode midNode = new RawNode();
				midNode.time = frameTime - frameLength / 2f;
				midNode.value = frameValue;
				rawNodes.Add(midNode);
			}
		}

		RawNode lastRaw = new RawNode();
		lastRaw.time = frameTimes[frameTimes.Count - 1];
		lastRaw.value = frameValues[frameValues.Count - 1];
		rawNodes.Add(lastRaw);

		RawNode[] raw = rawNodes.ToArray();
		List<Node> nodes = new List<Node>();

		Node firstNode = new Node();
		firstNode.time = 0;
		firstNode.value = raw[0].value;
		// The end nodes use one-sided slopes and the inner nodes average the slopes on either
		// side. Nodes with equal times give a zero divisor.
		firstNode.tangent = (raw[1].value - raw[0].value) / (raw[1].time - raw[0].time);
		nodes.Add(firstNode);

		for (int p = 1; p < raw.Length - 1; p++)
		{
			Node node = new Node();
			node.time = raw[p].time;
			node.value = raw[p].value;
			node.tangent = 0.5f * (raw[p].value - raw[p - 1].value) / (raw[p].time - raw[p - 1].time) + 0.5f * (raw[p + 1].value - raw[p].value) / (raw[p + 1].time - raw[p].time);
			nodes.Add(node);
		}

		Node lastNode = new Node();
		lastNode.time = frameTimes[frameTimes.Count - 1];
		lastNode.value = frameValues[frameValues.Count - 1];
		lastNode.tangent = (raw[raw.Length - 1].value - raw[raw.Length - 2].value) / (raw[raw.Length - 1].time - raw[raw.Length - 2].time);
		nodes.Add(lastNode);

		// x and y are interpolated as separate curves, each keeping only its own tangent
		// component. Only samplesX's x and samplesY's y are used at the end.
		Node previousX = nodes[0];
		Node previousY = nodes[0];
		List<Vector2> samplesX = new List<Vector2>();
		List<Vector2> samplesY = new List<Vector2>();
		samplesX.Add(new Vector2(previousX.value.x, 0f));
		samplesY.Add(new Vector2(0f, previousY.value.y));
		// time is shared across all segments. Each node emits every sample up to and including its
		// own time, using t in (0, 1] between the previous node and this one. Nothing is produced
		// past the last node.
		float time = sampleTime;
		foreach (Node current in nodes)
		{
			Node currentX = new Node();
			currentX.time = current.time;
			currentX.value = current.value;
			currentX.tangent = new Vector2(current.tangent.x, 0f);

			Node currentY = new Node();
			currentY.time = current.time;
			currentY.value = current.value;
			currentY.tangent = new Vector2(0f, current.tangent.y);

			for (; time <= current.time; time += sampleTime)
			{
				samplesX.Add(interpolate(previousX, currentX, (time - previousX.time) / (current.time - previousX.time)));
				samplesY.Add(interpolate(previousY, currentY, (time - previousY.time) / (current.time - previousY.time)));
			}
			previousX = currentX;
			previousY = currentY;
		}

		// The result is zipped from the two lists, the first entry being the value at time 0.
		List<Vector2> samples = new List<Vector2>();
		int sampleCount = System.Math.Min(samplesX.Count, samplesY.Count);
		for (int k = 0; k < sampleCount; k++)
		{
			samples.Add(new Vector2(samplesX[k].x, samplesY[k].y));
		}
		return samples;
	}
}
