/*
 * Releases a SpringButton when the button is pushed.
 */
using UnityEngine;

[System.Serializable]
public class PBSpringButtonLockRelease : MonoBehaviour, IPBListener
{
    public SpringButton springButton;

    public void Awake()
    {
        // Falls back to a SpringButton on this GameObject when none was assigned in the inspector.
        if (!this.springButton)
            this.springButton = ((Component)this).GetComponent<SpringButton>();
    }

    public virtual void OnPushButton()
    {
        this.springButton.Release();
    }
}
