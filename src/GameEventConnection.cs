/*
 * Holds one serializable pairing of a game event type and a response type.
 */
using UnityEngine;

[System.Serializable]
public class GameEventConnection {
    public GameEventEventType gameEvent;
    public GameEventRespondType response;
}
