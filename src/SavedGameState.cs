/*
 * Copies a SavedGame's values once, in the constructor, into readonly fields, so later changes to
 * the game's plain fields do not show in it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Read-only view of a saved game, handed to SavedGame.Load callbacks. existsOnDisk tells whether
/// the slot's file holds a game.
/// </summary>
[Serializable]
public class SavedGameState {
		public readonly bool glove;
		public readonly bool blink;
		public readonly bool suit;
		public readonly bool staff;
		public readonly bool gameComplete;
		public readonly bool existsOnDisk;
		public readonly Boss defeatedBosses;
		public readonly Barrier openBarriers;
		/// <summary>
		/// These two, secretSceneExtensionsOnMap and blockedAmbiences hold the game's own objects,
		/// not copies, so changes made to the game afterwards show through them.
		/// </summary>
		public readonly BoolArray orbsFound;
		public readonly BoolArray scenesOnMap;
		public readonly BoolArray secretSceneExtensionsOnMap;
		public readonly int sceneIndex;
		public readonly int checkpointIndex;
		public readonly int timeMultiplier;
		public readonly List<string> blockedAmbiences;
		
		/// <summary>
		/// g must not be null; its fields are read at once.
		/// </summary>
		public SavedGameState(SavedGame g, bool onDisk) {
			glove = g.glove;
			blink = g.blink;
			suit = g.suit;
			staff = g.staff;
			gameComplete = g.gameComplete;
			// Comes from the caller, not from g.
			existsOnDisk = onDisk;
			defeatedBosses = g.defeatedBosses;
			openBarriers = g.openBarriers;
			orbsFound = g.orbsFound;
			scenesOnMap = g.scenesOnMap;
			secretSceneExtensionsOnMap = g.secretSceneExtensionsOnMap;
			sceneIndex = g.sceneIndex;
			checkpointIndex = g.checkpointIndex;
			timeMultiplier = g.timeMultiplier;
			blockedAmbiences = g.blockedAmbiences;
		}
}
