/*
 * Tracks the components of the listed types that are inside this object's trigger collider. It
 * reports entries, exits and destructions through overridable callbacks, then to a
 * TriggerAreaCompound on the parent object if one exists. Enter and exit test each type
 * separately, so one collider can add or remove several suspects, and the Contains check adds each
 * suspect once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Non-generic twin of BasicGenericTriggerArea: a suspect is any component of one of the
/// triggingTypes on an object entering the trigger collider.
/// </summary>
[Serializable]
public abstract class BasicTriggerArea : TriggerArea
{
	/// <summary>
	/// Starts empty; with no types, nothing is ever tracked.
	/// </summary>
	[NonSerialized]
	public Type[] triggingTypes = new Type[ 0 ];
	List< MonoBehaviour > suspects = new List< MonoBehaviour >();
	TriggerAreaCompound areaCompound;
	
	public
	override void OnFirstEnter() { }
	public
	override void OnEnter( MonoBehaviour component ) { }
	public
	override void OnEscape( MonoBehaviour component ) { }
	public
	override void OnDead() { }
	public
	override void OnLastEscape() { }
	public
	override void OnLastDead() { }
	
	public
	virtual void Awake()
	{
		if( transform.parent )
			areaCompound = transform.parent.GetComponent< TriggerAreaCompound >();
	}
	
	public
	bool IsEmpty()
	{
		return suspects.Count == 0;
	}
	
	public
	bool Contains( MonoBehaviour suspect )
	{
		return suspects.Contains( suspect );
	}
	
	public
	void OnTriggerEnter( Collider other )
	{
		foreach( Type t in triggingTypes )
		{
			MonoBehaviour suspect = other.GetComponent( t ) as MonoBehaviour;
			if( !suspect || suspects.Contains( suspect ) )
				continue;
			
			suspects.Add( suspect );
			OnEnter( suspect );
			if( suspects.Count == 1 )
				OnFirstEnter();
			if( areaCompound )
				areaCompound.OnChildEnter( suspect );
		}
	}
	
	public
	void OnTriggerExit( Collider other )
	{
		foreach( Type t in triggingTypes )
		{
			MonoBehaviour suspect = other.GetComponent( t ) as MonoBehaviour;
			if( !suspect || !suspects.Remove( suspect ) )
				continue;
			
			OnEscape( suspect );
			if( suspects.Count == 0 )
				OnLastEscape();
			if( areaCompound )
				areaCompound.OnChildEscaped( suspect );
		}
	}
	
	/// <summary>
	/// A suspect destroyed while inside counts as dead.
	/// </summary>
	public
	void Update()
	{
		for( int i = 0; i < suspects.Count; )
		{
			// A destroyed suspect is false through the engine's bool conversion. The index
			// advances only when nothing is removed, so the next entry slides into the freed slot
			// and is still checked.
			MonoBehaviour suspect = suspects[ i ];
			if( suspect )
			{
				i++;
				continue;
			}
			suspects.RemoveAt( i );
			OnDead();
			if( suspects.Count == 0 )
				OnLastDead();
			if( areaCompound )
				areaCompound.OnChildDead( suspect );
		}
	}
	
	public
	void OnDisable()
	{
		// Cleared without callbacks, so a re-enabled area starts empty and fires OnFirstEnter
		// again on its next entry.
		suspects.Clear();
	}
}
