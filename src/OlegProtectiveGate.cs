/*
 * Two-part gate whose top and bottom animations open it when a push button fires and close it on
 * request. The gate snaps to a reset pose on scene init and on exit.
 */
using UnityEngine;

[System.Serializable]
public class OlegProtectiveGate : SceneBehaviour, IPBListener {
    public Animation topGate;
    public Animation botGate;
    
    private bool isOpen;
    
    public void SetOpen() {
        // isOpen stops repeated button presses from replaying the open clips; SetClosed and Reset
        // clear it so the gate can open again.
        if(!isOpen) {
            isOpen = true;
            topGate.Play("ProtGateTopDown");
            botGate.Play("ProtGateBotDown");
        }
    }

    public void SetClosed() {
        isOpen = false;
        topGate.Play("ProtGateTopUp");
        botGate.Play("ProtGateBotUp");
    }

    public override void OnPushButton() {
        SetOpen();
    }

    public override void OnSceneExit() {
        Reset();
    }

    public override void OnSceneInit() {
        Reset();
    }

    public override void OnSceneEnter() {
    }

    /// <summary>
    /// Plays the reset clips and clears isOpen.
    /// </summary>
    public void Reset() {
        isOpen = false;
        topGate.Play("ProtGateTopReset");
        botGate.Play("ProtGateBotReset");
    }
}
