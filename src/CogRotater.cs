/*
 * Turns each cog about z in proportion to how far this object moved along world x since the last
 * frame. For example, moving 0.5 units with rotationSpeed 20 adds 10 degrees. Awake records the
 * starting x for the first delta.
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
public partial class CogRotater : MonoBehaviour
{
	private float oldXPos = default(float);

	private Transform localTrans = default(Transform);

	public CogRotater()
	{
	}

	public void Awake()
	{
		localTrans = base.transform;
		oldXPos = localTrans.position.x;
	}

	public void Update()
	{
		float x = localTrans.position.x;
		float xMoved = x - oldXPos;
		Cog[] allCogs = cogs;
		for (int i = 0; i < allCogs.Length; i++)
		{
			float z = allCogs[i].transform.eulerAngles.z + xMoved * allCogs[i].rotationSpeed;
			Vector3 eulerAngles = allCogs[i].transform.eulerAngles;
			eulerAngles.z = z;
			allCogs[i].transform.eulerAngles = eulerAngles;
		}
		oldXPos = x;
	}

	[Serializable]
	private class Cog
	{
		public Transform transform = default(Transform);

		public float rotationSpeed = default(float);

		public Cog()
		{
		}
	}
}
