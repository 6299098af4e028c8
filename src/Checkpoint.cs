/*
 * Respawn point for the player. In play mode, Awake finds the root Scene and this checkpoint's
 * index in its checkpoints list. Entering the trigger, or OnPlayerForceEnter, then reports the
 * scene name and index to the player. NewTarget runs RespawnTarget: after 1.5 seconds it resets
 * navigation and game events, spawns a copy of target on this checkpoint, applies saved abilities
 * and time scale, and spawns the camera. In edit mode, Awake only refreshes target from the game
 * config.
 */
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

	/// <summary>
	/// Filled on the first read of localAreaVertices and then cached.
	/// </summary>
	private Vector2[] _localAreaVertices = default(Vector2[]);

	private BoxCollider box = default(BoxCollider);

	private string scene = default(string);

	private int index = default(int);

	/// <summary>
	/// Set only when Awake found this checkpoint in the root Scene's list and the scene name is
	/// non-empty. Without it, entries are logged as errors and not reported.
	/// </summary>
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
		Player player = collider.GetComponent<Player>();
		if (player)
		{
			CheckCheckpoint(player);
		}
	}

	public void OnPlayerForceEnter(Player p)
	{
		CheckCheckpoint(p);
	}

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
			// Climbs to the topmost transform. The Scene component is looked up only there, not on
			// the parents in between.
			Transform root = base.transform;
			while (root.parent)
			{
				root = root.parent;
			}
			Scene rootScene = root.GetComponent<Scene>();
			if (rootScene)
			{
				scene = rootScene.gameObject.name;
				// Each item is an index and checkpoint pair. If this checkpoint is listed more
				// than once, the last index wins.
				foreach (object[] item in Builtins.enumerate(rootScene.checkpoints))
				{
					object checkpointIndex = item[0];
					object checkpoint = item[1];
					if (RuntimeServices.EqualityOperator(checkpoint, this))
					{
						index = RuntimeServices.UnboxInt32(checkpointIndex);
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
		// Twelve points of a unit square in local space, three per corner. Each triple is drawn as
		// a small triangle at that corner.
		Vector3[] corners = new Vector3[12]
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
		for (int i = 0; i < corners.Length; i++)
		{
			corners[i] = base.transform.TransformPoint(corners[i]);
		}
		Gizmos.color = Color.white;
		Gizmos.DrawLine(corners[0], corners[1]);
		Gizmos.DrawLine(corners[1], corners[2]);
		Gizmos.DrawLine(corners[2], corners[0]);
		Gizmos.DrawLine(corners[3], corners[4]);
		Gizmos.DrawLine(corners[4], corners[5]);
		Gizmos.DrawLine(corners[5], corners[3]);
		Gizmos.DrawLine(corners[6], corners[7]);
		Gizmos.DrawLine(corners[7], corners[8]);
		Gizmos.DrawLine(corners[8], corners[6]);
		Gizmos.DrawLine(corners[9], corners[10]);
		Gizmos.DrawLine(corners[10], corners[11]);
		Gizmos.DrawLine(corners[11], corners[9]);
	}

	internal IEnumerator RespawnTarget()
	{
		yield return new WaitForSeconds(1.5f);
		MonsterNavigationNode.Reset();
		GameEventResponder.PlayerReset();
		Player player;
		if (box)
		{
			BoxCollider playerBox = target.GetComponent<BoxCollider>();
			// Moves down from the centre by half the collider height times the y scale, then up by
			// half the player's collider height, so the player's base sits on the checkpoint's
			// base. Example: box height 2, scale y 3 and player height 1 give y minus 3 plus 0.5.
			Vector3 spawnPosition = base.transform.position - Vector3.Scale(base.transform.localScale, new Vector3(0, box.size.y * 0.5f, (float)0)) + new Vector3(0, playerBox.size.y * 0.5f, (float)0);
			Component newObject = UnityEngine.Object.Instantiate(target, spawnPosition, Quaternion.identity) as Component;
			player = newObject.GetComponent<Player>();
		}
		else
		{
			Component newObject = UnityEngine.Object.Instantiate(target, base.transform.position, Quaternion.identity) as Component;
			player = newObject.GetComponent<Player>();
		}
		// Kill zones are ignored only in the editor with the test config's invincible flag set.
		player.ignoreKillZones = Application.isEditor && TestCenterConfig.config.invincible;
		// The saved time multiplier and abilities are applied to the newly spawned player, not to
		// the template.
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
