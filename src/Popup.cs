/*
 * Shows tutorial popup elements and closes each one after a fixed time or once the player presses
 * the matching input. Each static Flash method goes through a lazily created single instance,
 * cloned from a configured prefab, and starts a Show coroutine on it for one element. Update
 * latches the key flags every frame. Show clears the flag it needs, polls it once per frame, waits
 * one more frame, clears it again and fades the element out. Popups that run at the same time
 * share these flags.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Popup : MonoBehaviour {
	/// <summary>
	/// ! Singeleton !
	/// </summary>
	[System.NonSerialized]
	private static Popup _popup;
	/// <summary>
	/// Seconds a popup stays visible, used only by the Time test.
	/// </summary>
	public float duration = 4f;
	
	// Keys
	private bool move_keys_pressed = false;
	/// <summary>
	/// Each key flag latches: Update ORs the current input into it, so it stays true until a Show
	/// coroutine resets it and no press is lost between polls.
	/// </summary>
	private bool positive_key_pressed = false;
	private bool negative_key_pressed = false;
	private bool suit_key_pressed = false;
	private bool blink_key_pressed = false;
	private bool map_key_pressed = false;
	/// <summary>
	/// ! Singeleton !
	/// </summary>
	/// <value>
	/// The popup.
	/// </value>
	private static Popup popup {
		get {
			// Unity's overloaded bool check also treats a destroyed instance as missing, so a
			// fresh clone is made after the old one is gone.
			if (!_popup) {
				Popup clone = (Popup)GameObject.Instantiate(GameConfig.config.popup);
				clone.name = "[Popup]";
				// The clone takes the "[Popup]" name, and its Popup component becomes the shared
				// instance for every later static call.
				_popup = clone.GetComponent<Popup> ();
			}
			return _popup;
		}
	}
	
	// Popup Elements
	public PopupElement 
		glovePopup,
		mapPopup,
		blinkPopup,
		suitPopup,
		staffPopup,
		wasdPopup,
		blinkKeysPopup,
		gloveKeysPopup,
		staffKeysPopup,
		suitKeysPopup,
		mapKeysPopup;
	
	/// <summary>
	/// Runs every frame and only ever sets flags; resetting them is left to Show.
	/// </summary>
	public void Update() {
		// Given to all - triggers potential popups
		move_keys_pressed = move_keys_pressed 
			|| TeslagradInput.GetKey(InputType.MoveLeft) 
			|| TeslagradInput.GetKey (InputType.MoveRight) 
				|| TeslagradInput.GetKey (InputType.MoveUp) 
				|| TeslagradInput.GetKey (InputType.MoveDown);
		blink_key_pressed = blink_key_pressed || TeslagradInput.GetKey (InputType.Blink);
		// The suit flag counts any of the three suit inputs as one press.
		suit_key_pressed = suit_key_pressed 
			|| TeslagradInput.GetKey (InputType.Suit) 
				|| TeslagradInput.GetKey (InputType.SuitPositive) 
				|| TeslagradInput.GetKey (InputType.SuitNegative);
		// Positive and negative latch separately, so ChargeKeys can require both even when they
		// are pressed on different frames.
		positive_key_pressed = positive_key_pressed || TeslagradInput.GetKey (InputType.Positive);
		negative_key_pressed = negative_key_pressed || TeslagradInput.GetKey (InputType.Negative);
		map_key_pressed = map_key_pressed || TeslagradInput.GetKey(InputType.Map);
	}
	
	/// <summary>
	/// Fades the element in, blocks according to the test, then fades it out; FadeOut runs only
	/// after the wait ends.
	/// </summary>
	public IEnumerator Show(PopupElement element, PopupTest test) {
		element.FadeInn();
		if (test == PopupTest.Time) {
			// Wait
			yield return new WaitForSeconds(duration);
		} else if (test == PopupTest.ChargeKeys) {
			// Wait for pos and neg keys
			positive_key_pressed = negative_key_pressed = false;
			while (true) {
				if (positive_key_pressed && negative_key_pressed) {
					break;
				}
				// Yielding null resumes the loop on the next frame, after that frame's Update has
				// latched the keys.
				yield return null;
			}
			// Wait for key release
			yield return null;
			
			// Any other coroutine waiting on the same flags is affected by this reset, because the
			// flags are shared fields.
			positive_key_pressed = negative_key_pressed = false;
		} else if (test == PopupTest.MoveKeys) {
			// Wait for a move input
			move_keys_pressed = false;
			while (true) {
				if (move_keys_pressed) {
					break;
				}
				yield return null;
			}
			// Wait for key release
			yield return null;
			
			move_keys_pressed = false;
		} else if (test == PopupTest.SuitKey) {
			// Wait for suit key
			suit_key_pressed = false;
			while (true) {
				if (suit_key_pressed) {
					break;
				}
				yield return null;
			}
			// Wait for key release
			yield return null;
				
			suit_key_pressed = false;
		} else if (test == PopupTest.BlinkKey) {
			// Wait for blink key
			blink_key_pressed = false;
			while (true) {
				if (blink_key_pressed) {
					break;
				}
				yield return null;
			}
			// Wait for key release
			yield return null;
			
			blink_key_pressed = false;
		} else {
			//  Wait for map key
			map_key_pressed = false;
			while (true) {
				if (map_key_pressed) {
					break;
				}
				yield return null;
			}
			// Wait for key release
			yield return null;
			
			map_key_pressed = false;
		}
		element.FadeOut();
	}
	
	/// <summary>
	/// Each static call starts a new coroutine, so calling it twice runs two Show waits on the same
	/// element. The first call also creates the instance.
	/// </summary>
	public static void FlashGlove(PopupTest test) {
		popup._FlashGlove(test);
	}
	private void _FlashGlove(PopupTest test) {
		StartCoroutine(Show(glovePopup, test));
	}
	
	public static void FlashBlink(PopupTest test) {
		popup._FlashBlink(test);
	}
	private void _FlashBlink(PopupTest test) {
		StartCoroutine(Show(blinkPopup, test));
	}
	
	public static void FlashSuit(PopupTest test) {
		popup._FlashSuit(test);
	}
	private void _FlashSuit(PopupTest test) {
		StartCoroutine(Show(suitPopup, test));
	}
	
	public static void FlashStaff(PopupTest test) {
		popup._FlashStaff(test);
	}
	private void _FlashStaff(PopupTest test) {
		StartCoroutine(Show(staffPopup, test));
	}		
	
	public static void FlashMap(PopupTest test) {
		popup._FlashMap(test);
	}
	private void _FlashMap(PopupTest test) {
		StartCoroutine(Show(mapPopup, test));
	}		
	
	public static void FlashWasd(PopupTest test) {
		popup._FlashWasd(test);
	}
	private void _FlashWasd(PopupTest test) {
		StartCoroutine(Show(wasdPopup, test));
	}		
	
	public static void FlashBlinkKeys(PopupTest test) {
		popup._FlashBlinkKeys(test);
	}
	private void _FlashBlinkKeys(PopupTest test) {
		StartCoroutine(Show(blinkKeysPopup, test));
	}		
	
	public static void FlashGloveKeys(PopupTest test) {
		popup._FlashGloveKeys(test);
	}
	private void _FlashGloveKeys(PopupTest test) {
		StartCoroutine(Show(gloveKeysPopup, test));
	}		
	
	public static void FlashStaffKeys(PopupTest test) {
		popup._FlashStaffKeys(test);
	}
	private void _FlashStaffKeys(PopupTest test) {
		StartCoroutine(Show(staffKeysPopup, test));
	}		
	
	public static void FlashSuitKeys(PopupTest test) {
		popup._FlashSuitKeys(test);
	}
	private void _FlashSuitKeys(PopupTest test) {
		StartCoroutine(Show(suitKeysPopup, test));
	}		
	
	public static void FlashMapKeys(PopupTest test) {
		popup._FlashMapKeys(test);
	}
	private void _FlashMapKeys(PopupTest test) {
		StartCoroutine(Show(mapKeysPopup, test));
	}		
}
