/*
 * Two components make a sky object follow the camera from LateUpdate. CitySky1 finds the camera
 * through CameraController.controller and sets x from the camera x. WinterGardenSky falls back to
 * Camera.main and copies only the camera's height.
 */
using UnityEngine;
using System;

[Serializable]
public class CitySky1 : MonoBehaviour
{
	public Transform cameraTrans;
	public float startPosX = 240;
	
	Transform localTransform;
	
	public void Awake()
	{
		localTransform = transform;
		CheckForCamera();
		UpdatePos();
	}
	
	public void Start()
	{
		CheckForCamera();
		UpdatePos();
	}
	
	public void LateUpdate()
	{
		UpdatePos();
	}
	
	public void UpdatePos()
	{
		if (cameraTrans)
		{
			Vector3 p = cameraTrans.position;
			// Camera x 100 with startPosX 240 gives 100 + 240 + 25 = 365.
			float px = p.x + startPosX + p.x / 4;
			
			Vector3 lp = localTransform.position;
			lp.x = px;
			localTransform.position = lp;
		}
		else
		{
			CheckForCamera();
		}
	}
	
	public void CheckForCamera()
	{
		if (CameraController.controller)
		{
			cameraTrans = CameraController.controller.cam.transform;
		}
	}
}

[Serializable]
public class WinterGardenSky : MonoBehaviour
{
	public Transform cameraTrans;
	
	Transform localTransform;
	
	public void Awake()
	{
		localTransform = transform;
		UpdatePos();
	}
	
	public void Start()
	{
		UpdatePos();
	}
	
	public void LateUpdate()
	{
		UpdatePos();
	}
	
	public void UpdatePos()
	{
		if (cameraTrans)
		{
			float y = cameraTrans.position.y;
			
			Vector3 lp = localTransform.position;
			lp.y = y;
			localTransform.position = lp;
		}
		else
		{
			Camera m = Camera.main;
			if (m) cameraTrans = m.transform;
			// Recurses at most once, because this call only happens once cameraTrans is set, and
			// then the first branch is taken.
			if (cameraTrans) UpdatePos();
		}
	}
}
