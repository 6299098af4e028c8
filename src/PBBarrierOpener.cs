/*
 * Records the assigned barrier as open in the saved game on each push-button event.
 */
using System;
using UnityEngine;

[Serializable]
public class PBBarrierOpener : MonoBehaviour, IPBListener {
  public Barrier barrier;

  public virtual void OnPushButton() {
    SavedGame.SaveBarrierOpen(barrier);
  }
}
