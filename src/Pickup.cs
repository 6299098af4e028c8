/*
 * Trigger that gives a Player one piece of gear, chosen by the pickup field: glove, blink, suit or
 * staff. Each branch acts only if the player lacks that gear. It flashes a popup whose hint
 * depends on the controller set loaded from settings, then passes the object to destroy and both
 * clip lists to the matching player method. When gear was granted, the player's gear is saved.
 * UpdateExAnimClips refills both lists from the player animation config for the chosen gear.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using BK;


[Serializable]
[RequireComponent(typeof(BoxCollider))]
public class Pickup : MonoBehaviour
{
    public PickupThings pickup;
    public GameObject objectToDestroy;
    public List<exSpriteAnimClip> characterAnimationClipsToUse = new List<exSpriteAnimClip>();
    public List<exSpriteAnimClip> suitrimAnimationClipsToUse = new List<exSpriteAnimClip>();

    public void OnTriggerEnter(Collider other)
    {
        
        Player p = other.GetComponent<Player>();
        // The default is false, so a pickup value matching no branch leaves nothing saved.
        bool wasPickUp = default(bool);
        if (p)
        {
			if (pickup == PickupThings.Glove)
            {
                // True only when the player lacks the glove, so touching it again after owning one
                // does nothing.
                wasPickUp = p.haveGlove == false;
                
                if (wasPickUp)
                {
                    // Under the Standard controller set, the popup uses the charge-keys variant
                    // and its key hint flashes too; any other set gets only the timed popup.
                    SettingsConfig.Load(delegate(SettingsConfigState s)
                    {
                        if (s.controllerChoice == ControllerSet.Standard)
                        { Popup.FlashGlove(PopupTest.ChargeKeys);
						Popup.FlashGloveKeys(PopupTest.ChargeKeys);}
                        else
                        {
							Popup.FlashGlove(PopupTest.Time);
						}
                        }
                    );
					// Hands over the object to destroy and both clip lists as they stand at this
					// moment.
					p.PickUpGlove(objectToDestroy, characterAnimationClipsToUse, suitrimAnimationClipsToUse);
				}
            	
            }
            else if (pickup == PickupThings.Blink)
            {
                // Blink follows the glove pattern, with the blink key hint for the Standard set.
                wasPickUp = p.haveBlink == false;
                if (wasPickUp)
                {
                    SettingsConfig.Load(delegate(SettingsConfigState s)
                    {
                        if (s.controllerChoice == ControllerSet.Standard)
                        {
						Popup.FlashBlink(PopupTest.BlinkKey);
						Popup.FlashBlinkKeys(PopupTest.BlinkKey);
						}
                        else
                        {
							Popup.FlashBlink(PopupTest.Time);}
                        }
                    );
					p.PickUpBlink(objectToDestroy, characterAnimationClipsToUse, suitrimAnimationClipsToUse);
				}
               
            }
            else if (pickup == PickupThings.Suit)
            {
				// Suit follows the same pattern, with the suit key hint for the Standard set.
				wasPickUp = p.haveSuit == false;
                if (wasPickUp)
                {
                    SettingsConfig.Load(delegate(SettingsConfigState s)
                    {
                        if (s.controllerChoice == ControllerSet.Standard)
                        {
						Popup.FlashSuit(PopupTest.SuitKey);
						Popup.FlashSuitKeys(PopupTest.SuitKey);
						}
                        else{
							Popup.FlashSuit(PopupTest.Time);
						}
                        }
                    );
					p.PickUpSuit(objectToDestroy, characterAnimationClipsToUse, suitrimAnimationClipsToUse);
				}
                
            }
            else if (pickup == PickupThings.Staff)
            {
                // Staff uses the charge-keys hint, the same as the glove.
                wasPickUp = p.haveStaff == false;
                if (wasPickUp){
                    SettingsConfig.Load(delegate(SettingsConfigState s)
                    {
                        if (s.controllerChoice == ControllerSet.Standard)
                        {
						Popup.FlashStaff(PopupTest.ChargeKeys);
						Popup.FlashStaffKeys(PopupTest.ChargeKeys);}
                        else
                        {
							Popup.FlashStaff(PopupTest.Time);
						}
                        }
                    );
					p.PickUpStaff(objectToDestroy, characterAnimationClipsToUse, suitrimAnimationClipsToUse);
				}
                
            }
            // One save after the branches covers all four kinds of gear, and it is skipped when
            // the player already owned the item.
            if (wasPickUp)
            {
                  SavedGame.SaveGear(p);
            }

            
        }
    }


    public void UpdateExAnimClips()
    {
        // Clearing first means repeated calls or a changed pickup type do not stack clips from
        // earlier gear.
        characterAnimationClipsToUse.Clear();
        suitrimAnimationClipsToUse.Clear();
        // Glove and blink add only character clips, so the rim list stays empty for them; suit and
        // staff fill both lists, and any other value leaves both empty.
        if (pickup == PickupThings.Glove)
        { characterAnimationClipsToUse.AddRange(PlayerAnimationsConfig.config.gloveEquippedAnimations); }
        else if (pickup == PickupThings.Blink)
        {
            characterAnimationClipsToUse.AddRange(PlayerAnimationsConfig.config.bootsEquippedAnimations);
        }
        else if (pickup == PickupThings.Suit)
        {
            characterAnimationClipsToUse.AddRange(PlayerAnimationsConfig.config.suitEquippedAnimations);
            suitrimAnimationClipsToUse.AddRange(PlayerAnimationsConfig.config.suitRimAnimations);

        }
        else if (pickup == PickupThings.Staff)
        {
            characterAnimationClipsToUse.AddRange(PlayerAnimationsConfig.config.staffEquippedAnimations);
            suitrimAnimationClipsToUse.AddRange(PlayerAnimationsConfig.config.staffRimAnimations);
        }
    }
}
