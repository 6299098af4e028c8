/*
 * Shows a texture in one shared popup that fades in, stays for duration seconds, then fades out.
 * The popup is created from GameConfig's orbPopup prefab on first use, or again after it has been
 * destroyed.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class OrbPopup : MonoBehaviour
{
	[NonSerialized]
	static OrbPopup _popup;
	static OrbPopup popup
	{
		get
		{
			if (!_popup)
			{
				var newPopup = (OrbPopup)Instantiate(GameConfig.config.orbPopup);
				newPopup.name = "[OrbPopup]";
				_popup = newPopup.GetComponent<OrbPopup>();
			}
			return _popup;
		}
	}

	public float duration = 4.0f;
	public PopupElement element;

	public static void Show(Texture2D texture)
	{
		popup._Show(texture);
	}

	void _Show(Texture2D texture)
	{
		StartCoroutine(WaitAndShow(texture));
	}

	IEnumerator WaitAndShow(Texture2D texture)
	{
		element.SetTexture(texture);
		element.FadeInn();
		yield return new WaitForSeconds(duration);
		element.FadeOut();
	}
}
