/*
 * Holds one SerializedSavedGame and exposes it through the MonoBehaviour property.
 */
using System;


 [System.SerializableAttribute]
 public class SerializedSavedGameParent
 {
   private SerializedSavedGame savedGame;

   public SerializedSavedGame MonoBehaviour { get => savedGame; set => savedGame = value; }
 }
