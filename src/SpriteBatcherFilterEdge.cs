/*
 * Edge bits 1, 2, 4 and 8; One through Some alias Top through Bottom.
 */
using System;

[Serializable]
public enum SpriteBatcherFilterEdge
{
	Top = 1,
	Left = 2,
	Right = 4,
	Bottom = 8,
	One = 1,
	Two = 2,
	Four = 4,
	Some = 8
}
