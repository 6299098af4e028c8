/*
 * Runs a bubble that chases the player, catches them and carries them back toward origin. Start
 * plays the start clip, and after that clip's length WaitForLoopAnimation switches to the loop
 * clip and sets canMove, which gates all of FixedUpdate. Each physics step moves the rigidbody
 * toward the player or toward origin. It detects a catch or an escape through containmentCollider
 * and calls the king when the bubble arrives back or the player breaks free. Burst and
 * RemoveBubble end the bubble.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class KingAntiEscapeBubble : MonoBehaviour
{
	public float speed;

	public exSpriteAnimation[] allSprites;

	public float attackDistance;

	public Collider containmentCollider;

	public float addedForce;

	public ForceMode forceMode;

	public GameObject bubbleHeatField;

	public GameObject bubbleHighLight;

	private Collider col;

	private Rigidbody localRigi;

	private Rigidbody playerRigid;

	private bool collidersOn;

	private bool chasePlayer;

	private bool canFetchPlayer;

	private bool kingIsAttacking;

	private bool updateSpring;

	private float startTime;

	private float startSpeed;

	private float addedSpeed;

	[HideInInspector]
	public bool atKing;

	[HideInInspector]
	public Transform origin;

	[HideInInspector]
	public King king;

	private bool canMove;

	private bool leftMovement;

	private float multiplier;

	public KingAntiEscapeBubble()
	{
		this.speed = 10f;
		this.attackDistance = 3f;
		this.addedForce = 10000f;
		this.canFetchPlayer = true;
		this.atKing = true;
		this.leftMovement = true;
		this.multiplier = 1f;
	}

	public virtual void Awake()
	{
		this.localRigi = base.rigidbody;
		this.startTime = Time.time;
		this.startSpeed = this.speed;
	}

	public virtual void Start()
	{
		int i = 0;
		exSpriteAnimation[] allSprites = this.allSprites;
		while (i < allSprites.Length)
		{
			allSprites[i].Play("KingBubbleStart");
			i = i + 1;
		}
		// king must be set before Start. Example: livesLeft 4 gives 1.0, 2 gives 1.2 and 1 gives
		// 1.3, so the bubble speeds up as the king loses lives.
		this.multiplier = (float)(1 + 0.1 * (4 - this.king.livesLeft));
		// Every sprite plays the same clip, but only the first sprite's clip length sets the wait,
		// so allSprites needs at least one entry.
		base.StartCoroutine(this.WaitForLoopAnimation(this.allSprites[0].GetAnimation("KingBubbleStart").length));
	}

	public virtual IEnumerator WaitForLoopAnimation(float delay)
	{
		yield return new WaitForSeconds(delay);
		this.bubbleHeatField.SetActive(true);
		this.bubbleHighLight.SetActive(true);
		int i = 0;
		exSpriteAnimation[] allSprites = this.allSprites;
		while (i < allSprites.Length)
		{
			allSprites[i].Play("KingBubbleLoop");
			i = i + 1;
		}
		this.canMove = true;
		this.GetPlayer();
	}

	public virtual void FixedUpdate()
	{
		if (Player.player && this.canMove)
		{
			// While a catch is active, the player's rigidbody is snapped onto the bubble every
			// physics step; the catch branch assigns playerRigid before it turns updateSpring on.
			if (this.updateSpring && Player.player.CanGetEaten())
			{
				this.playerRigid.position = base.rigidbody.position;
			}
			// Example: startSpeed 10, 2 s after Awake, returning with addedSpeed 10 and multiplier
			// 1.2 gives (10 + 2.6 + 10) * 1.2 = 27.12 units per second.
			this.speed = (this.startSpeed + ((Time.time - this.startTime) * 1.30000f) + this.addedSpeed) * this.multiplier;
			Vector3 nextPosition = default(Vector3);
			bool playerOnFacingSide = false;
			// playerOnFacingSide is true only when the player is on the side the bubble faces: at or left of the
			// king for positive x scale, at or right for negative.
			if (!(base.transform.localScale.x <= 0))
			{
				if (!(Player.player.transform.position.x > (this.king as Component).transform.position.x))
				{
					playerOnFacingSide = true;
				}
			}
			if (!(base.transform.localScale.x >= 0))
			{
				if (!(Player.player.transform.position.x < (this.king as Component).transform.position.x))
				{
					playerOnFacingSide = true;
				}
			}
			if (this.chasePlayer && playerOnFacingSide != false)
			{
				nextPosition = Vector3.MoveTowards(this.localRigi.position, Player.player.transform.position, this.speed * Time.deltaTime);
			}
			else
			{
				nextPosition = Vector3.MoveTowards(this.localRigi.position, this.origin.position, this.speed * Time.deltaTime);
			}
			this.localRigi.MovePosition(nextPosition);
			bool playerContained = this.containmentCollider.bounds.Contains(Player.player.transform.position);
			// collidersOn latches the caught state, so this branch runs once per entry; Return
			// then sends the bubble toward origin with the 10-unit speed bonus.
			if (!this.collidersOn && Player.player && playerContained != false)
			{
				this.updateSpring = true;
				this.collidersOn = true;
				if (!this.playerRigid)
				{
					this.playerRigid = Player.player.rigidbody;
				}
				this.playerRigid.velocity = Vector3.zero;
				this.king.PlayerCaughtInBubbleSound();
				this.Return();
			}
			else if (this.collidersOn && !playerContained)
			{
				// An escape while atKing is still set, with the player on the facing side, cancels
				// the king's attack; in every escape case the bubble resumes the chase.
				if (this.atKing)
				{
					if (playerOnFacingSide)
					{
						this.KingAbortAttack();
					}
				}
				this.GetPlayer();
				this.updateSpring = false;
				this.collidersOn = false;
			}
			// Only x is compared, and setting atKing here stops ArriveAtKing from firing again
			// until a new chase or return clears it.
			if (!this.atKing && !this.chasePlayer)
			{
				if (Mathf.Approximately(base.transform.position.x, this.origin.position.x))
				{
					this.atKing = true;
					this.ArriveAtKing();
				}
			}
		}
	}

	public virtual void GetPlayer()
	{
		this.addedSpeed = 0;
		this.chasePlayer = true;
		this.atKing = false;
	}

	public virtual void Return()
	{
		this.addedSpeed = 10f;
		this.atKing = false;
		this.chasePlayer = false;
	}

	public virtual void ArriveAtKing()
	{
		this.king.BubbleSwordSlash();
	}

	public virtual void KingAbortAttack()
	{
		this.king.BubbleSwordAbort();
	}

	public virtual void Burst()
	{
		// Clearing canMove stops FixedUpdate entirely, so a caught player is no longer pinned once
		// the burst starts.
		this.canMove = false;
		this.bubbleHeatField.SetActive(false);
		this.bubbleHighLight.SetActive(false);
		int i = 0;
		exSpriteAnimation[] allSprites = this.allSprites;
		while (i < allSprites.Length)
		{
			allSprites[i].Play("KingBubbleBurst");
			i = i + 1;
		}
		base.StartCoroutine(this.WaitForDestroy(this.allSprites[0].GetAnimation("KingBubbleBurst").length));
	}

	public virtual IEnumerator WaitForDestroy(float delay)
	{
		yield return new WaitForSeconds(delay);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public virtual void RemoveBubble()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
