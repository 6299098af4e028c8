/*
 * A GUI element with no hover or per-frame behaviour; it only carries isEmptyFlipDownPlate and
 * specialType, which starts as None.
 */
using System;
using UnityEngine;

[Serializable]
public class TeslaGUIOther : TeslaGUIElement
{
	public bool isEmptyFlipDownPlate;
	public SpecialElement specialType;
	
	public TeslaGUIOther()
	{
		this.specialType = SpecialElement.None;
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public void Update()
	{
	}
	
	public override float OnMouseOver()
	{
		return 0f;
	}
	
	public override float OnMouseOverEnd(bool clicked)
	{
		return 0f;
	}
}
