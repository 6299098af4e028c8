using UnityEngine;
using System;

/// <summary>
/// One tutorial or orb popup: a faded plane whose texture the caller may set before it fades in.
/// </summary>
[Serializable]
public class PopupElement : Fade {

	public void SetTexture(Texture2D texture) {
		renderer.material.mainTexture = texture;
	}
}
