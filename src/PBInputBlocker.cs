/*
 * On a push-button event, calls BlockNone on the player input controller, then, if a menu loader
 * exists, sets or clears its menuBlocked flag.
 */
using System;
using UnityEngine;

[Serializable]
public class PBInputBlocker : MonoBehaviour, IPBListener {
  public bool blockMenuLoader;
  public bool unblockMenuLoader;

  public virtual void OnPushButton() {
    PlayerInputController.controller.BlockNone();
    if(MenuPrefabLoader.loader) {
      // blockMenuLoader wins when both flags are set; with neither flag set, menuBlocked keeps its
      // current value.
      if(blockMenuLoader) {
        MenuPrefabLoader.loader.menuBlocked = true;
      }
      else if(unblockMenuLoader) {
        MenuPrefabLoader.loader.menuBlocked = false;
      }
    }
  }
}
