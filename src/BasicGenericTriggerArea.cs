using System;
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Simple and basic trigger area: its own trigger collider tracks the objects carrying a
/// TriggingType component. A suspect destroyed while inside counts as dead. A compound on the
/// parent object is told about each change after this area's own callbacks.
/// </summary>
[Serializable]
public abstract class
BasicGenericTriggerArea< TriggingType > : GenericTriggerArea< TriggingType >
{
	[NonSerialized]
	public List< TriggingType > suspects = new List< TriggingType >();
	GenericTriggerAreaCompound< TriggingType > areaCompound;
	
	public
	override void OnFirstEnter() { }
	public
	override void OnEnter( TriggingType t ) { }
	public
	override void OnEscape( TriggingType t ) { }
	public
	override void OnDead() { }
	public
	override void OnLastEscape() { }
	public
	override void OnLastDead() { }
	
	/// <summary>
	/// Runs every frame while at least one suspect is inside.
	/// </summary>
	public
	virtual void TriggerAreaUpdate() { }
	
	public
	virtual void Awake()
	{
		if( transform.parent )
			areaCompound = transform.parent.GetComponent< GenericTriggerAreaCompound< TriggingType > >();
	}
	
	TriggingType Suspect( Collider other, out bool found )
	{
		Component c = other.GetComponent( typeof( TriggingType ) );
		found = c;
		return found ? (TriggingType)(object)c : default( TriggingType );
	}
	
	public
	void OnTriggerEnter( Collider other )
	{
		bool found;
		TriggingType suspect = Suspect( other, out found );
		if( !found || suspects.Contains( suspect ) )
			return;
		
		suspects.Add( suspect );
		OnEnter( suspect );
		if( suspects.Count == 1 )
			OnFirstEnter();
		if( areaCompound )
			areaCompound.OnChildEnter( suspect );
	}
	
	public
	void OnTriggerExit( Collider other )
	{
		bool found;
		TriggingType suspect = Suspect( other, out found );
		if( !found || !suspects.Remove( suspect ) )
			return;
		
		OnEscape( suspect );
		if( suspects.Count == 0 )
			OnLastEscape();
		if( areaCompound )
			areaCompound.OnChildEscaped( suspect );
	}
	
	public
	void Update()
	{
		for( int i = 0; i < suspects.Count; )
		{
			TriggingType suspect = suspects[ i ];
			if( (object)suspect as UnityEngine.Object )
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
		
		if( suspects.Count != 0 )
			TriggerAreaUpdate();
	}
	
	/// <summary>
	/// Forgets every suspect without calling back, as BasicPlayerArea does.
	/// </summary>
	public
	virtual void OnDisable()
	{
		suspects.Clear();
	}
}
