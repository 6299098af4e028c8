/*
 * Moves a set of platforms during the king fight. Awake caches each platform's rigidbody,
 * transform, attractor and starting position; KingEscalateLeft1 starts the motion, and ResetFight
 * stops it and puts the platforms back. While moving, each physics step shifts every platform by
 * platformMoveSpeed and wraps any that pass platformEndX back to platformStartX, setting its
 * attractor to neutral.
 */
using UnityEngine;

[System.Serializable]
public class PlatformManager : KingBossElement {
	public float platformSpawnDelay = 3;
	public Vector3 platformMoveSpeed;
	public float platformEndX = 10;
	public float platformStartX;
	public GameObject[] standardPlatforms;
	
	public enum MoveDirection {
		Left,
		Right
	}
	
	public MoveDirection moveDirection;
	
	[System.Serializable]
	public struct Platform {
		public Rigidbody rigidbody;
		public Transform transform;
		public Attractor attractor;

		public Vector3 startingPosition;
	}
	
	private Platform[] platforms;
	private bool movePlatforms;

	public void Awake () {
		platforms = new Platform[standardPlatforms.Length];
		
		for (var i = 0; i < standardPlatforms.Length; i++) {
			// Platform is a struct, so fields are written through platforms[i] directly; a local
			// copy would leave the array unchanged.
			platforms[i].startingPosition = standardPlatforms[i].transform.position;
		
			platforms[i].rigidbody = standardPlatforms[i].rigidbody;
			platforms[i].transform = standardPlatforms[i].transform;
			platforms[i].attractor = standardPlatforms[i].GetComponent<Attractor>();
		
			if (!platforms[i].attractor || !platforms[i].transform || !platforms[i].rigidbody)
				Debug.LogError ("One of the platforms lack a critical component");
		}
	}
	
	public override void ResetFight () {
		movePlatforms = false;
		
		for (var i = 0; i < platforms.Length; i++) {
			platforms[i].transform.position = platforms[i].startingPosition;
		}
	}
	
	public override void KingEscalateLeft1 () {
		movePlatforms = true;
	}
	
	public override void KingEscalationReset () {
	}
	
	public void FixedUpdate () {
		if (movePlatforms) {
			if (moveDirection == MoveDirection.Right) {
		
				for (var i = 0; i < platforms.Length; i++) {
					var pos = platforms[i].rigidbody.position;
					// The per-step offset is speed times step time, e.g. (2,0,0) at 0.02 s moves
					// 0.04 units along x.
					var nextPosition = pos + platformMoveSpeed * Time.fixedDeltaTime;
					platforms[i].rigidbody.MovePosition (nextPosition);
		
					if (platforms[i].transform.localPosition.x > platformEndX) {
						var localPos = platforms[i].transform.localPosition;
						localPos.x = platformStartX;
						platforms[i].transform.localPosition = localPos;
						platforms[i].attractor.SetCharge (Charge.Neutral);
					}
				}
				
			} else if (moveDirection == MoveDirection.Left) {
				
				for (var i = 0; i < platforms.Length; i++) {
					var pos = platforms[i].rigidbody.position;
					var nextPosition = pos - platformMoveSpeed * Time.fixedDeltaTime;
					platforms[i].rigidbody.MovePosition (nextPosition);
		
					// Left subtracts the same vector, so platformEndX is an upper bound for Right
					// but a lower bound for Left, both compared in local space.
					if (platforms[i].transform.localPosition.x < platformEndX) {
						var localPos = platforms[i].transform.localPosition;
						localPos.x = platformStartX;
						platforms[i].transform.localPosition = localPos;
						platforms[i].attractor.SetCharge (Charge.Neutral);
					}
				}

				
			}
		}
	}
}
