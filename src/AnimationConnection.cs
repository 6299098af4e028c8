/*
 * Adds up the values reported by registered AnimationSource components and shows the total as a
 * frame of a named sprite clip, wrapped to the default animation's frame count.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AnimationConnection : MonoBehaviour
{
	protected exSpriteAnimation spriteAnimation;

	protected int frames;

	protected float[] currentValues;

	public float multiplier;

	[SerializeField]
	public List<AnimationSource> allAnimationSources = new List<AnimationSource>();

	/// <summary>
	/// Adds a source only once and returns its list index, which the source uses as its slot in
	/// currentValues.
	/// </summary>
	public virtual int AddSource(AnimationSource s)
	{
		if (!RuntimeServices.op_Member(s, allAnimationSources))
		{
			allAnimationSources.Add(s);
		}
		return allAnimationSources.IndexOf(s);
	}

	public virtual void RemoveSource(AnimationSource s)
	{
		int sourceIndex = allAnimationSources.IndexOf(s);
		if (sourceIndex < currentValues.Length)
		{
			currentValues[RuntimeServices.NormalizeArrayIndex(currentValues, sourceIndex)] = 0f;
		}
		allAnimationSources.Remove(s);
	}

	public virtual void Awake()
	{
		spriteAnimation = GetComponent<exSpriteAnimation>();
		frames = spriteAnimation.defaultAnimation.frameInfos.Count;
		currentValues = new float[0];
	}

	public virtual void SetValue(int i, float val)
	{
		// Grows the array with zeros so that index i fits.
		if (i >= currentValues.Length)
		{
			currentValues = (float[])RuntimeServices.AddArrays(typeof(float), currentValues, new float[checked(i + 1 - currentValues.Length)]);
		}
		currentValues[RuntimeServices.NormalizeArrayIndex(currentValues, i)] = val;
		int sum = 0;
		for (int j = 0; j < currentValues.Length; j = checked(j + 1))
		{
			// Each partial sum is truncated to int, so values 1.5 and 2.7 give (int)1.5 = 1, then
			// (int)3.7 = 3.
			sum = checked((int)((float)sum + currentValues[j]));
		}
		// Adding frames before the second modulo keeps negatives in range; with 8 frames, a
		// multiplier of 1 and a sum of -3, the result is (-3 + 8) % 8 = 5.
		spriteAnimation.SetFrame("Piston Room Cog", checked((int)((multiplier * (float)sum % (float)frames + (float)frames) % (float)frames)));
	}
}
