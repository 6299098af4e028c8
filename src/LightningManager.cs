/*
 * Builds a random branching lightning bolt from prefab pieces and clears it after 0.4 s.
 * LightningTimer waits a random number of whole seconds and then starts LightningFire, which
 * spawns the bolt through MakeNewBranch, destroys every recorded piece and restarts the timer.
 * When connected to another system, the timer is not restarted, so each TurnOnTheLightning call
 * yields one bolt. Pieces are parented under the first one spawned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class LightningManager : MonoBehaviour
{
	public bool isConnectedToOtherSystem;

	public Lightning[] regularLightning;

	public Lightning[] forkedLightning;

	public int maxNumberOfBlocks;

	/// <summary>
	/// Chance out of 36 that a block becomes a fork: 5 gives 5/36, about 14%.
	/// </summary>
	public int forkFrequency;

	private int currentNumberOfBlocks;

	public bool startOn;

	public bool playSound;

	public float minTimeBetweenLightning;

	public float maxTimeBetweenLightning;

	private Lightning firstLightning;

	private System.Random rand;

	private Boo.Lang.List<Lightning> activeLightning;

	public LightningManager()
	{
		maxNumberOfBlocks = 15;
		forkFrequency = 5;
		startOn = true;
		playSound = true;
		minTimeBetweenLightning = 2f;
		maxTimeBetweenLightning = 8f;
		activeLightning = new Boo.Lang.List<Lightning>();
	}

	public void Start()
	{
		rand = new System.Random();
		if (startOn && !isConnectedToOtherSystem)
		{
			StartCoroutine(LightningTimer());
		}
	}

	public IEnumerator LightningTimer()
	{
		// Bounds are truncated to ints, and Next excludes its upper bound, hence the +1. The
		// defaults 2 and 8 give a wait of 2 to 8 whole seconds inclusive.
		int waitFor = rand.Next((int)minTimeBetweenLightning, (int)((maxTimeBetweenLightning + 1)));
		yield return new WaitForSeconds(waitFor);
		StartCoroutine(LightningFire());
	}

	public IEnumerator LightningFire()
	{
		FireLightning();
		yield return new WaitForSeconds(0.4f);
		DestroyAllLightning();
		if (!isConnectedToOtherSystem)
		{
			StartCoroutine("LightningTimer");
		}
	}

	public void Update()
	{
	}

	public void FireLightning()
	{
		if (playSound && ((Component)this).audio)
		{
			((Component)this).audio.Play();
		}
		MakeNewBranch(0, ((Component)this).transform.position, false, true, forkFrequency, ((Component)this).transform.position, 0, null, true, true);
	}

	public void MakeNewBranch(int numberOfBlocks, Vector3 startPos, bool lastWasFork, bool leftArm, int startingForkFrequency, Vector3 previousPiecePoint, float previousRandAngle, Lightning previousBlock, bool isOriginalBranch, bool canFork)
	{
		// Each pass spawns one block until numberOfBlocks reaches maxNumberOfBlocks. A fork hands
		// the rest of the bolt to two recursive calls.
		while (numberOfBlocks < maxNumberOfBlocks)
		{
			numberOfBlocks = checked(numberOfBlocks + 1);
			int randNum = rand.Next(0, 36);
			Lightning newBlock;
			// randNum is 0..35 and the range holds 0..35-f, so a fork happens when randNum >=
			// 36-f, with probability f/36, and never once f <= 0. The block is forced regular
			// right after a fork, on a branch that cannot fork, and for the first block, which has
			// no previous rotation.
			if (RuntimeServices.op_Member(randNum, Builtins.range(checked(36 - startingForkFrequency))) || lastWasFork || !canFork || !previousBlock)
			{
				int randIndex6 = rand.Next(0, regularLightning.Length);
				Lightning[] pieces = regularLightning;
				Lightning piece = pieces[RuntimeServices.NormalizeArrayIndex(pieces, randIndex6)];
				Vector3 position = startPos;
				Lightning[] pieces2 = regularLightning;
				Quaternion rotation = ((Component)pieces2[RuntimeServices.NormalizeArrayIndex(pieces2, randIndex6)]).transform.rotation;
				newBlock = (Lightning)UnityEngine.Object.Instantiate(piece, position, rotation);
				if (previousBlock)
				{
					((Component)newBlock).transform.rotation = ((Component)previousBlock).transform.rotation;
				}
				// Smoothed angle: two parts the previous angle to one part a random value in
				// [z-30, z+30) around the block's z rotation. Example: previous 0, z 0 and random
				// 15 give 5.
				float checkAngle = ((2 * previousRandAngle) + rand.Next(checked((int)(((Component)newBlock).transform.eulerAngles.z - 30)), checked((int)(((Component)newBlock).transform.eulerAngles.z + 30)))) / 3;
				// Pushes angles strictly between 90 and 270 out in steps of 10: below 180 they
				// drop to 90 (130, 120, 110, 100, 90), and from 180 up they climb to 270.
				while (!(checkAngle <= 90) && checkAngle < 270)
				{
					if (!(checkAngle >= 180))
					{
						checkAngle -= 10;
					}
					else
					{
						checkAngle += 10;
					}
				}
				// The first block after a fork swings its arm by 225 degrees, positive for the
				// left arm and negative for the right. Other blocks pivot about the previous
				// piece's start point.
				if (lastWasFork)
				{
					if (leftArm)
					{
						((Component)newBlock).transform.Rotate(new Vector3(0f, 0f, 225f));
					}
					else
					{
						((Component)newBlock).transform.Rotate(new Vector3(0f, 0f, -225f));
					}
				}
				else
				{
					((Component)newBlock).transform.RotateAround(previousPiecePoint, Vector3.forward, checkAngle);
				}
				float recheckAngle = ((Component)newBlock).transform.eulerAngles.z;
				// If the z rotation still falls strictly between 90 and 270, it is turned back by
				// 1.5 times the applied angle.
				if (!(recheckAngle <= 90) && !(recheckAngle >= 270))
				{
					((Component)newBlock).transform.RotateAround(previousPiecePoint, Vector3.forward, (float)(-checkAngle * 1.5));
				}
				previousRandAngle = checkAngle;
				// The next spawn point mirrors the block's position through its startPointMiddle:
				// position (0,0) and start point (0,1) give (0,2).
				startPos = SelectNextSpawnPos(((Component)newBlock).transform.position, newBlock.startPointMiddle.position);
				previousPiecePoint = newBlock.startPointMiddle.position;
				previousBlock = newBlock;
				lastWasFork = false;
				// After DestroyAllLightning the old root tests false, so the next bolt picks a new
				// root.
				if (!firstLightning)
				{
					firstLightning = newBlock;
				}
				((Component)newBlock).transform.parent = ((Component)firstLightning).transform;
			}
			else
			{
				// Each fork makes later forks further down this bolt rarer: 5/36, then 4/36, and
				// so on.
				startingForkFrequency = checked(startingForkFrequency - 1);
				int randIndex4 = rand.Next(0, forkedLightning.Length);
				Lightning[] pieces3 = forkedLightning;
				Lightning piece2 = pieces3[RuntimeServices.NormalizeArrayIndex(pieces3, randIndex4)];
				Vector3 position2 = startPos;
				Quaternion rotation2 = ((Component)previousBlock).transform.rotation;
				Lightning[] pieces4 = forkedLightning;
				Quaternion forkRotation = rotation2 * ((Component)pieces4[RuntimeServices.NormalizeArrayIndex(pieces4, randIndex4)]).transform.rotation;
				newBlock = (Lightning)UnityEngine.Object.Instantiate(piece2, position2, forkRotation);
				// Three parts previous angle to one part a random value in [-90, 90].
				float directionalAngle = ((3 * previousRandAngle) + rand.Next(-90, 91)) / 4;
				((Component)newBlock).transform.RotateAround(previousPiecePoint, Vector3.forward, directionalAngle);
				previousRandAngle = directionalAngle;
				// startPointMiddle is turned +45 and then -90 about the block to read the two arm
				// endpoints, and it stays at the -45 position afterwards.
				newBlock.startPointMiddle.RotateAround(((Component)newBlock).transform.position, Vector3.forward, 45f);
				Vector3 firstForkNode = newBlock.startPointMiddle.position;
				newBlock.startPointMiddle.RotateAround(((Component)newBlock).transform.position, Vector3.forward, -90f);
				Vector3 secondForkNode = newBlock.startPointMiddle.position;
				if (!firstLightning)
				{
					firstLightning = newBlock;
				}
				((Component)newBlock).transform.parent = ((Component)firstLightning).transform;
				// One arm, chosen at random, keeps the current count and may fork again. The other
				// restarts from a count of 1 to 3, cannot fork, and so runs to maxNumberOfBlocks
				// minus that start.
				int chooseFork = rand.Next(2);
				if (chooseFork == 0)
				{
					MakeNewBranch(rand.Next(1, 4), SelectNextSpawnPos(((Component)newBlock).transform.position, firstForkNode), true, true, startingForkFrequency, firstForkNode, previousRandAngle, newBlock, false, false);
					MakeNewBranch(numberOfBlocks, SelectNextSpawnPos(((Component)newBlock).transform.position, secondForkNode), true, false, startingForkFrequency, secondForkNode, previousRandAngle, newBlock, false, true);
				}
				else if (chooseFork == 1)
				{
					MakeNewBranch(numberOfBlocks, SelectNextSpawnPos(((Component)newBlock).transform.position, firstForkNode), true, true, startingForkFrequency, firstForkNode, previousRandAngle, newBlock, false, true);
					MakeNewBranch(rand.Next(1, 4), SelectNextSpawnPos(((Component)newBlock).transform.position, secondForkNode), true, false, startingForkFrequency, secondForkNode, previousRandAngle, newBlock, false, false);
				}
				// The arms have built the rest of the bolt, so this loop ends.
				numberOfBlocks = maxNumberOfBlocks;
			}
			activeLightning.Add(newBlock);
		}
	}

	public Vector3 SelectNextSpawnPos(Vector3 prevPos, Vector3 startPointFromBlock)
	{
		Vector3 directionalVector = startPointFromBlock - prevPos;
		return startPointFromBlock + directionalVector;
	}

	public void DestroyAllLightning()
	{
		// Drops a null entry, then destroys each recorded piece and empties the list for the next
		// bolt.
		activeLightning.Remove((Lightning)null);
		IEnumerator<Lightning> enumerator = activeLightning.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				Lightning current = enumerator.Current;
				UnityEngine.Object.Destroy(((Component)current).gameObject);
			}
		}
		finally
		{
			enumerator.Dispose();
		}
		activeLightning.Clear();
	}

	public void TurnOnTheLightning()
	{
		StartCoroutine(LightningTimer());
	}
}
