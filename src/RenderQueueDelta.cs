/*
 * Shifts this renderer's material render queue by delta on Awake, and destroys that material when
 * destroyed.
 */
using UnityEngine;

public class RenderQueueDelta : MonoBehaviour 
{
	public int delta = 0;

	public void Awake()
	{
		if (delta != 0)
		{
			renderer.material.renderQueue += delta;
		}
	}
	
	public void OnDestroy()
	{		
		Object.DestroyImmediate(renderer.material);
	}
}
