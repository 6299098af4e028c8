/*
 * Enables the target behaviour when a player enters and disables it on escape, and Awake turns it
 * off at startup. OnDrawGizmos outlines the area's unit square in world space, caching the
 * transformed corners until the transform's matrix changes.
 */
using System;
using UnityEngine;

using Boo.Lang;

// helps the build editor
[RequireComponent( typeof( BoxCollider ) )]
[RequireComponent( typeof( Rigidbody ) )]
[ExecuteInEditMode]
[Serializable]
public class ToggleArea :
BasicGenericTriggerArea< Player >
{	
	/// <summary>
	/// Runs the base setup first, then forces target off so it stays off until OnEnter.
	/// </summary>
	public override
	void Awake()
	{
		base.Awake();
		
		// disable it on a awake
		if( target )
			target.enabled = false;
	}
	
	public Behaviour			target;
	
	public
	override void OnEnter( Player p )
	{
		if( target )
			target.enabled = true;
	}
	
	public
	override void OnEscape( Player p )
	{
		if( target )
			target.enabled = false;
	}
	
	[NonSerialized] Transform _localTransform;
	public Transform localTransform
	{ get {
		if( !_localTransform )
			_localTransform = transform;
		return _localTransform;
	} }
	
	[NonSerialized] Matrix4x4 appliedMat4x4;
	
	/// <summary>
	/// These are the corners of a unit square centred on the local origin in the XY plane, with z
	/// left at zero.
	/// </summary>
	[NonSerialized] Vector3[] localCorners = {
		new Vector3( -0.5f, -0.5f ),
		new Vector3( -0.5f, +0.5f ),
		new Vector3( +0.5f, +0.5f ),
		new Vector3( +0.5f, -0.5f )
	};
	[NonSerialized] Vector3[] corners;
	
	/**
	 * Debug visualize
	 */
	public
	void OnDrawGizmos()
	{
		// Recomputes corners on the first draw, or when the transform has moved, rotated or
		// rescaled since the last draw.
		if( corners == null || appliedMat4x4 != localTransform.localToWorldMatrix )
		{
			appliedMat4x4 = localTransform.localToWorldMatrix;
			corners = new Vector3[ 4 ];
			for( int i = 0; i < localCorners.Length; i++ )
				corners[ i ] = localTransform.TransformPoint( localCorners[ i ] );
		}
		
		Gizmos.color = Color.white;
		
		Gizmos.DrawLine( corners[ 0 ], corners[ 1 ] );
		Gizmos.DrawLine( corners[ 1 ], corners[ 2 ] );
		Gizmos.DrawLine( corners[ 2 ], corners[ 3 ] );
		Gizmos.DrawLine( corners[ 3 ], corners[ 0 ] );
		
		Gizmos.DrawIcon( localTransform.position, "ToggleArea.png", true );
	}
}
