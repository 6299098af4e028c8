/*
 * Sums strength contributions between physics steps. Each FixedUpdate maps that sum into the
 * configured range and then clears it, and Strength returns the last result.
 */
using UnityEngine;

[System.Serializable]
public class MagneticBuffer : MonoBehaviour
{
	public float minStrength;

	public float idleStrength;

	public float maxStrength;

	public int dynamicAmplitudeCap;

	private float dynamicStrength;

	private float dynamicStrengthCollector;

	private float malfunctionFactor;

	public MagneticBuffer()
	{
		idleStrength = 0.5f;
		maxStrength = 1f;
		dynamicAmplitudeCap = 1;
		malfunctionFactor = 1f;
	}

	public void AddDynamicStrength(float s)
	{
		// Each contribution is divided by dynamicAmplitudeCap before it is summed.
		dynamicStrengthCollector += s / (float)dynamicAmplitudeCap;
	}

	public void SetMalfunctionFactor(float f)
	{
		malfunctionFactor = f;
	}

	public float Strength()
	{
		return dynamicStrength;
	}

	/// <summary>
	/// Clamps to [-1, 1] and maps -1, 0 and 1 to minStrength, idleStrength and maxStrength. With
	/// defaults and minStrength 0, s=0.5 gives 0.75, then it is multiplied by malfunctionFactor.
	/// </summary>
	public float StretchWithinLimits(float s)
	{
		float val = Mathf.Clamp(s, -1f, 1f);
		if (!(val <= 0f))
		{
			val = idleStrength + val * (maxStrength - idleStrength);
		}
		else
		{
			val = idleStrength + val * (idleStrength - minStrength);
		}
		return val * malfunctionFactor;
	}

	public void FixedUpdate()
	{
		dynamicStrength = StretchWithinLimits(dynamicStrengthCollector);
		dynamicStrengthCollector = 0f;
	}
}
