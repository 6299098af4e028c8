/*
 * Relays the two deflector calls, unchanged, to the linked fakeKing.
 */
using System;
using UnityEngine;

[Serializable]
public class KingFakeAnimationLink : MonoBehaviour 
{
	public KingFakeSecSys fakeKing;
	
	public void MoveDeflectorForward()
	{
		fakeKing.MoveDeflectorForward();
	}
	
	public void ResetDeflector()
	{
		fakeKing.ResetDeflector();
	}
}
