/*
 * Runs a conveyor surface made of two kinematic child pieces that slide along local x and wrap
 * around. EnsureBeltPieces rebuilds the children. Awake collects their transforms and rigidbodies
 * through generators that read a shared child list. Each physics step, FixedUpdate advances every
 * piece, narrows it toward the ends and moves its body with MovePosition. An optional
 * AutotileAnimation's frame duration follows speed and scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public partial class Autowalk : MonoBehaviour
{
	public float speed;

	public float framesPerSecondPerSpeed;

	public AutotileAnimation tileAnimation;

	private Transform[] beltTransforms;

	private Rigidbody[] beltRigidbodies;

	private Transform localTransform;

	public Autowalk()
	{
		speed = 0.2f;
		framesPerSecondPerSpeed = 100f;
	}

	public virtual void EnsureBeltPieces()
	{
		// Destroys the children from the last index down, so removals never shift an index that
		// has not been visited yet.
		for (int childIndex = transform.childCount - 1; childIndex >= 0; childIndex--)
		{
			DestroyImmediate(transform.GetChild(childIndex).gameObject);
		}
		for (int i = 0; i < 2; i++)
		{
			GameObject beltPiece = new GameObject("BeltPiece", typeof(Rigidbody), typeof(BoxCollider));
			beltPiece.rigidbody.isKinematic = true;
			beltPiece.rigidbody.useGravity = false;
			beltPiece.transform.parent = transform;
			// Piece 0 starts at -0.5 with width 0 and piece 1 at 0 with width 1, so together they
			// cover the unit width.
			beltPiece.transform.localPosition = new Vector3((float)(i - 1) * 0.5f, 0f, 0f);
			beltPiece.transform.localScale = new Vector3(i, 1f, 1f);
		}
	}

	public virtual void Awake()
	{
		BeltChildren beltChildren = new BeltChildren();
		localTransform = transform;
		// Only when no animation is assigned, it looks on this object and turns on the framerate
		// override of the one it finds.
		if (!tileAnimation)
		{
			tileAnimation = GetComponent<AutotileAnimation>();
			if (tileAnimation)
			{
				tileAnimation.useFramerateOverride = true;
			}
		}
		// Children go into a shared BeltChildren that both generators read; FixedUpdate indexes
		// the first two entries of each array.
		beltChildren.children = (Transform[])Builtins.array(typeof(Transform), new ChildGenerator(this));
		beltTransforms = (Transform[])Builtins.array(typeof(Transform), new BeltTransformGenerator(beltChildren));
		beltRigidbodies = (Rigidbody[])Builtins.array(typeof(Rigidbody), new BeltRigidbodyGenerator(beltChildren));
	}

	public virtual void FixedUpdate()
	{
		// Dividing by the local x scale keeps the world distance independent of belt width; with a
		// 0.02 s step, speed 0.2 and scale 4, the step is 0.02 × 150 × 0.2 / 4 = 0.15 local units.
		float frameStep = Time.fixedDeltaTime * 150f;
		float localStep = frameStep * speed / localTransform.localScale.x;
		for (int i = 0; i < 2; i++)
		{
			Transform pieceTransform = beltTransforms[RuntimeServices.NormalizeArrayIndex(beltTransforms, i)];
			Rigidbody pieceBody = beltRigidbodies[RuntimeServices.NormalizeArrayIndex(beltRigidbodies, i)];
			float pieceX = pieceTransform.localPosition.x;
			pieceX += localStep;
			// Wraps into the range -0.5 to 0.5. Moving forward, 0.6 becomes 0.6 - floor(1.1) =
			// -0.4; moving backward, -0.6 becomes -0.6 + floor(1.1) = 0.4.
			pieceX = ((speed < 0f) ? (pieceX + Mathf.Floor(Mathf.Abs(pieceX - 0.5f))) : (pieceX - Mathf.Floor(pieceX + 0.5f)));
			// Width is twice the distance to the nearer end, so x = 0.3 gives min(0.8, 0.2) × 2 =
			// 0.4; that is 1 at the center and 0 at the ends.
			float pieceWidth = Mathf.Min(0.5f + pieceX, 0.5f - pieceX) * 2f;
			Vector3 localScale = pieceTransform.localScale;
			localScale.x = pieceWidth;
			pieceTransform.localScale = localScale;
			// The transform is set one step back, and MovePosition then carries the body to the
			// new x in world space.
			float laggedX = pieceX - localStep;
			Vector3 localPosition = pieceTransform.localPosition;
			localPosition.x = laggedX;
			pieceTransform.localPosition = localPosition;
			pieceBody.MovePosition(localTransform.TransformPoint(new Vector3(pieceX, 0f, 0f)));
		}
		if (tileAnimation)
		{
			// The duration floors at 0.01 frames per second. With 100 frames per speed unit, speed
			// 0.2, a belt x scale of 4 and an animation x scale of 2, the rate is 40 fps and the
			// duration 0.025 s.
			tileAnimation._frameDuration = 1f / Mathf.Max(0.01f, framesPerSecondPerSpeed * Mathf.Abs(speed * localTransform.lossyScale.x / ((Component)tileAnimation).transform.lossyScale.x));
		}
	}

	[Serializable]
	internal class BeltChildren
	{
		/// <summary>
		/// Child list filled once in Awake and shared by the transform and rigidbody generators.
		/// </summary>
		internal Transform[] children;
	}

	[Serializable]
	internal sealed class ChildGenerator : GenericGenerator<object>
	{
		internal Autowalk owner;

		public ChildGenerator(Autowalk owner)
		{
			this.owner = owner;
		}

		public override IEnumerator<object> GetEnumerator()
		{
			return new Enumerator(owner);
		}

		[Serializable]
		internal class Enumerator : IDisposable, IEnumerator<object>, ICloneable
		{
			internal Autowalk owner;

			protected IEnumerator childEnumerator;

			protected object current;

			public Enumerator(Autowalk owner)
			{
				this.owner = owner;
				Reset();
			}

			/// <summary>
			/// Restarts over the owner's transform children; the constructor calls it so the
			/// enumerator is ready to use.
			/// </summary>
			public virtual void Reset()
			{
				childEnumerator = owner.transform.GetEnumerator();
			}

			public virtual object Current
			{
				get
				{
					return current;
				}
			}

			public virtual bool MoveNext()
			{
				if (childEnumerator.MoveNext())
				{
					current = childEnumerator.Current;
					return true;
				}
				return false;
			}

			/// <summary>
			/// MemberwiseClone is shallow, so the copy shares childEnumerator with the original.
			/// </summary>
			public virtual object Clone()
			{
				return MemberwiseClone();
			}

			public virtual void Dispose()
			{
			}
		}
	}

	[Serializable]
	internal sealed partial class BeltTransformGenerator : GenericGenerator<Transform>
	{
		internal BeltChildren beltChildren;

		public BeltTransformGenerator(BeltChildren beltChildren)
		{
			this.beltChildren = beltChildren;
		}

		public override IEnumerator<Transform> GetEnumerator()
		{
			return new Enumerator(beltChildren);
		}
	}

	[Serializable]
	internal sealed partial class BeltRigidbodyGenerator : GenericGenerator<Rigidbody>
	{
		internal BeltChildren beltChildren;

		public BeltRigidbodyGenerator(BeltChildren beltChildren)
		{
			this.beltChildren = beltChildren;
		}

		public override IEnumerator<Rigidbody> GetEnumerator()
		{
			return new Enumerator(beltChildren);
		}
	}
}
