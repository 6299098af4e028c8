/*
 * Destroys the game object of each live entry in EndGame's static transitionObjects list when this
 * object is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class EndGameRemover : MonoBehaviour
{
    public virtual void OnDestroy()
    {
        {
            List<EndGame>.Enumerator enumerator = EndGame.transitionObjects.GetEnumerator();
            for (EndGame endGame = default(EndGame); enumerator.MoveNext(); )
            {
                endGame = enumerator.Current;
                // Entries already destroyed test false through Unity's object conversion and are
                // skipped.
                if (endGame) Destroy(endGame.gameObject);
            }
        }
    }
}
