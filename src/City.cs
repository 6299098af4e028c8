/*
 * Three components move a scenery object from the camera's x position. Each finds the camera
 * through CameraController.controller, caches its own transform in Awake, and recomputes placement
 * in LateUpdate, after that frame's Update calls. Without a camera, UpdatePos only retries the
 * lookup and leaves the object where it is. CityTower sets x and z, CityTower1 sets only x, and
 * CityTower2 also sets the y rotation.
 */
using UnityEngine;
using System;

[Serializable]
public class CityTower : MonoBehaviour
{
	public Transform cameraTrans;
	public float startPosX = 240;
	
	Transform localTransform;
	
	public void Awake()
	{
		// Must be assigned before UpdatePos runs, because UpdatePos reads it.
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
			// With camera x 100 and startPosX 240, this gives 100 + 240 + 25 + 140 = 505.
			float px = p.x + startPosX + p.x / 4 + 140;
			double pz;
			
			Vector3 lp = localTransform.position;
			lp.x = px;
			localTransform.position = lp;
			
			// Depth moves against the camera: camera x 100 gives 100 + 90 - 130 = 60.
			pz = p.x + 90 - p.x * 1.3;
			
			lp = localTransform.position;
			lp.z = (float)pz;
			localTransform.position = lp;
		}
		else
		{
			CheckForCamera();
		}
	}
	
	public void CheckForCamera()
	{
		// When the controller exists, this replaces any cameraTrans set in the inspector.
		if (CameraController.controller)
		{
			cameraTrans = CameraController.controller.cam.transform;
		}
	}
}

[Serializable]
public class CityTower1 : MonoBehaviour
{
	public Transform cameraTrans;
	Transform localTransform;
	
	public void Awake()
	{
		localTransform = transform;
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
			// Keeps a sixth of the camera x, so camera x 120 gives 120 - 100 = 20.
			float px = (float)(p.x - p.x / 1.2);
			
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
public class CityTower2 : MonoBehaviour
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
			float px = p.x + startPosX + p.x / 4 + 140;
			float py;
			double pz;
			
			Vector3 lp = localTransform.position;
			lp.x = px;
			localTransform.position = lp;
			
			pz = p.x + 90 - p.x * 1.3;
			
			lp = localTransform.position;
			lp.z = (float)pz;
			localTransform.position = lp;
			
			// Yaw in degrees: camera x 100 gives 10 - 250 = -240.
			py = p.x / 10 - 250;
			
			lp = localTransform.eulerAngles;
			lp.y = py;
			localTransform.eulerAngles = lp;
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
