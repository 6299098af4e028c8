using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
[ExecuteInEditMode]
public class Checkpoint : MonoBehaviour
{
	public Player target = default(Player);

	private Vector2[] _localAreaVertices = default(Vector2[]);

	private BoxCollider box = default(BoxCollider);

	private string scene = default(string);

	private int index = default(int);

	private bool contained = default(bool);

	public Vector2[] localAreaVertices
	{
		get
		{
			if (_localAreaVertices == null)
			{
				_localAreaVertices = MathOfPlanes.GetVertsFromBox(this);
			}
			return _localAreaVertices;
		}
	}

	public void NewTarget()
	{
		StartCoroutine(RespawnTarget());
	}

	public void OnTriggerEnter(Collider collider)
	{
		Player component = collider.GetComponent<Player>();
		if (component)
		{
			CheckCheckpoint(component);
		}
	}

	public void OnPlayerForceEnter(Player p)
	{
		CheckCheckpoint(p);
	}

	/// <summary>
	/// A checkpoint that did not find itself in the root Scene's list cannot give a scene and index
	/// for saving, so it only logs an error.
	/// </summary>
	public void CheckCheckpoint(Player p)
	{
		if (p)
		{
			if (contained)
			{
				p.OnEnterCheckpoint(this, scene, index);
			}
			else
			{
				Debug.LogError("Orphan checkpoint won't work with saving!");
			}
		}
	}

	public void Awake()
	{
		if (Application.isPlaying)
		{
			box = GetComponent<BoxCollider>();
			Transform transform = base.transform;
			// The Scene component is looked up on the topmost transform, not on the nearest
			// parent.
			while (transform.parent)
			{
				transform = transform.parent;
			}
			Scene component = transform.GetComponent<Scene>();
			if (component)
			{
				scene = component.gameObject.name;
				// The index stored is the position of this checkpoint in Scene.checkpoints;
				// contained is set only when the root also has a non-empty name.
				foreach (object[] item in Builtins.enumerate(component.checkpoints))
				{
					object obj = item[0];
					object checkpoint = item[1];
					if (RuntimeServices.EqualityOperator(checkpoint, this))
					{
						index = RuntimeServices.UnboxInt32(obj);
						if (!string.IsNullOrEmpty(scene))
						{
							contained = true;
						}
					}
				}
			}
		}
		else
		{
			// In the editor the player prefab comes from the game config.
			target = GameConfig.config.player;
		}
	}

	public string GetSceneName()
	{
		return scene;
	}

	public void OnDrawGizmos()
	{
		Gizmos.DrawIcon(base.transform.position, "Checkpoint.png", true);
		// Corner points in local unit-square space: four small triangles, one in each corner, each
		// made of three consecutive entries.
		Vector3[] array = new Vector3[12]
		{
			new Vector3(-0.5f, 0.5f),
			new Vector3(-0.25f, 0.5f),
			new Vector3(-0.5f, 0.25f),
			new Vector3(0.25f, 0.5f),
			new Vector3(0.5f, 0.5f),
			new Vector3(0.5f, 0.25f),
			new Vector3(0.5f, -0.25f),
			new Vector3(0.5f, -0.5f),
			new Vector3(0.25f, -0.5f),
			new Vector3(-0.25f, -0.5f),
			new Vector3(-0.5f, -0.5f),
			new Vector3(-0.5f, -0.25f)
		};
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = base.transform.TransformPoint(array[i]);
		}
		Gizmos.color = Color.white;
		Gizmos.DrawLine(array[0], array[1]);
		Gizmos.DrawLine(array[1], array[2]);
		Gizmos.DrawLine(array[2], array[0]);
		Gizmos.DrawLine(array[3], array[4]);
		Gizmos.DrawLine(array[4], array[5]);
		Gizmos.DrawLine(array[5], array[3]);
		Gizmos.DrawLine(array[6], array[7]);
		Gizmos.DrawLine(array[7], array[8]);
		Gizmos.DrawLine(array[8], array[6]);
		Gizmos.DrawLine(array[9], array[10]);
		Gizmos.DrawLine(array[10], array[11]);
		Gizmos.DrawLine(array[11], array[9]);
	}

	/// <summary>
	/// After 1.5 s resets navigation and events, spawns a new player, restores saved abilities and
	/// time scale, then starts the camera.
	/// </summary>
	internal IEnumerator RespawnTarget()
	{
		yield return new WaitForSeconds(1.5f);
		MonsterNavigationNode.Reset();
		GameEventResponder.PlayerReset();
		Player player;
		if (box)
		{
			BoxCollider component = target.GetComponent<BoxCollider>();
			// Puts the player's feet on the bottom of the checkpoint box: move down half the
			// scaled box height, then up half the player's height. For example box height 2 at
			// scale y 3 with player height 1 gives y = pos - 3 + 0.5.
			Vector3 spawnPosition = base.transform.position - Vector3.Scale(base.transform.localScale, new Vector3(0, box.size.y * 0.5f, (float)0)) + new Vector3(0, component.size.y * 0.5f, (float)0);
			Component newObject = UnityEngine.Object.Instantiate(target, spawnPosition, Quaternion.identity) as Component;
			player = newObject.GetComponent<Player>();
		}
		else
		{
			Component newObject2 = UnityEngine.Object.Instantiate(target, base.transform.position, Quaternion.identity) as Component;
			player = newObject2.GetComponent<Player>();
		}
		// Kill zones are ignored only when running in the editor with the test invincible flag on.
		player.ignoreKillZones = Application.isEditor && TestCenterConfig.config.invincible;
		SavedGame.Load(delegate(SavedGameState s)
		{
			Time.timeScale = (float)s.timeMultiplier;
			player.haveGlove = s.glove;
			player.haveBlink = s.blink;
			player.haveSuit = s.suit;
			player.haveStaff = s.staff;
			player.RestartIdleAnimation();
		});
		CameraController.Spawn(0.5f);
	}
}
