/*
 * Rain-aware component that shows its exSprite only while rainy graphics are on; audible rain
 * changes nothing here.
 */
using UnityEngine;

public class RainyAnimation : MonoBehaviour, IRainAware
{
	private exSprite sprite;

	public void Awake()
	{
		sprite = GetComponent<exSprite>();
	}

	public void SetRainyGraphical(bool r)
	{
		if (sprite)
		{
			sprite.enabled = r;
		}
	}

	public void SetRainyAudible(bool rainy)
	{
	}
}
