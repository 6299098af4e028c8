/*
 * Groups the sound groups of each character or object into a serializable container, one class per
 * owner, so that one call can reach every named sound of that owner. Each class holds only public
 * sound-group fields. It forwards Retain, Release, PreloadPersistentSounds and Reset to all of
 * those fields in declaration order. AllClipLinkRefs lazily joins the clip link references of the
 * same fields into one sequence. The classes keep no state of their own, so when a field is added
 * it must be added to all five methods, because any method that leaves it out skips it without
 * warning.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// Sounds for Coctypus, the bartender
// Should be attached to the Bartender game object.
[Serializable]
public class BartenderSounds : ISoundGroup {
	/// <summary>
	/// The [Serializable] attribute lets Unity serialize these public fields when a BartenderSounds
	/// is a field of a serialized component, so the two groups can be filled in through the
	/// Inspector.
	/// </summary>
	public SoundGroupOne announcement;
	public SoundGroupOneFadeAble hmm;

	/// <summary>
	/// Forwards Retain to both groups, announcement first. Because this is an override, an owner
	/// holding only an ISoundGroup reference can retain this character's sounds without knowing
	/// which groups it contains.
	/// </summary>
	public override void Retain() {
		announcement.Retain();
		hmm.Retain();
	}

	/// <summary>
	/// Walks the same two fields in the same order as Retain. Keeping the two lists matched means
	/// every group that Retain reaches is also reached here.
	/// </summary>
	public override void Release() {
		announcement.Release();
		hmm.Release();
	}

    /// <summary>
    /// Declared without override, so a call made through an ISoundGroup reference does not reach
    /// this method. The caller must hold the concrete BartenderSounds type to preload these groups.
    /// </summary>
    public void PreloadPersistentSounds() {
        announcement.PreloadPersistentSounds();
        hmm.PreloadPersistentSounds();
    }

	/// <summary>
	/// Only forwards to the two groups, because the class has nothing of its own to reset.
	/// </summary>
	public override void Reset() {
		announcement.Reset();
		hmm.Reset();
	}

	/// <summary>
	/// An iterator: no group is asked for refs until the result is enumerated, and each new
	/// enumeration starts again from announcement. If announcement yields two refs and hmm yields
	/// one, the caller sees three refs, with announcement's two first. A group that yields nothing
	/// adds nothing.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
		foreach (var x in announcement.AllClipLinkRefs()) yield return x;
		foreach (var x in hmm.AllClipLinkRefs()) yield return x;
	}
}

// Sounds for Black, the grad.
// Should be attached to the BlackEnemy game object.
[Serializable]
public class BlackSounds : ISoundGroup {
	/// <summary>
	/// Three sound-group types appear here. The methods below rely only on each field exposing
	/// Retain, Release, PreloadPersistentSounds, Reset and AllClipLinkRefs, so a field can switch
	/// to another of these types as long as it keeps those members.
	/// </summary>
	public SoundGroupOne scream;
	public SoundGroupOne equip;
    public SoundGroupOneFadeAble die;
    public SoundGroupOneFadeAble confuse;
    public SoundGroupMany hurt;
    public SoundGroupOne beginCharge;
    public SoundGroupOne attack;
    public SoundGroupOne equipmentGeneralThrow;
    public SoundGroupMany upgradeCountdown;

	/// <summary>
	/// Nine calls in field declaration order, from scream to upgradeCountdown. Release,
	/// PreloadPersistentSounds, Reset and AllClipLinkRefs repeat the same order.
	/// </summary>
	public override void Retain() {
		scream.Retain();
		equip.Retain();
        die.Retain();
        confuse.Retain();
        hurt.Retain();
        beginCharge.Retain();
        attack.Retain();
        equipmentGeneralThrow.Retain();
        upgradeCountdown.Retain();
	}

	/// <summary>
	/// Releases the same nine groups that Retain visits. A new field has to be added to both
	/// methods to keep them paired.
	/// </summary>
	public override void Release() {
		scream.Release();
		equip.Release();
        die.Release();
        confuse.Release();
        hurt.Release();
        beginCharge.Release();
        attack.Release();
        equipmentGeneralThrow.Release();
        upgradeCountdown.Release();
	}

    /// <summary>
    /// Not an override, so it can be reached only through a reference typed as BlackSounds.
    /// </summary>
    public void PreloadPersistentSounds() {
        scream.PreloadPersistentSounds();
        equip.PreloadPersistentSounds();
        die.PreloadPersistentSounds();
        confuse.PreloadPersistentSounds();
        hurt.PreloadPersistentSounds();
        beginCharge.PreloadPersistentSounds();
        attack.PreloadPersistentSounds();
        equipmentGeneralThrow.PreloadPersistentSounds();
        upgradeCountdown.PreloadPersistentSounds();
    }

	/// <summary>
	/// Resets all nine groups one after another. The class holds nothing else that could need
	/// resetting.
	/// </summary>
	public override void Reset() {
		scream.Reset();
		equip.Reset();
        die.Reset();
        confuse.Reset();
        hurt.Reset();
        beginCharge.Reset();
        attack.Reset();
        equipmentGeneralThrow.Reset();
        upgradeCountdown.Reset();
	}

	/// <summary>
	/// Because this is lazy, a caller that stops early, for example after the first ref, never asks
	/// later groups such as upgradeCountdown for theirs. If one group's AllClipLinkRefs throws,
	/// enumeration ends at that group and the groups after it are not visited.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
		foreach (var x in scream.AllClipLinkRefs()) yield return x;
		foreach (var x in equip.AllClipLinkRefs()) yield return x;
		foreach (var x in die.AllClipLinkRefs()) yield return x;
		foreach (var x in confuse.AllClipLinkRefs()) yield return x;
		foreach (var x in hurt.AllClipLinkRefs()) yield return x;
		foreach (var x in beginCharge.AllClipLinkRefs()) yield return x;
		foreach (var x in attack.AllClipLinkRefs()) yield return x;
		foreach (var x in equipmentGeneralThrow.AllClipLinkRefs()) yield return x;
		foreach (var x in upgradeCountdown.AllClipLinkRefs()) yield return x;
	}
}

// Sounds for Cult Leader (Undes)
// Should be attached to the CultLeaderEnemy game object.
[Serializable]
public class CultLeaderSounds : ISoundGroup {
	/// <summary>
	/// The five fields here and the three under the miniboss heading below are handled the same way
	/// by every method. The heading only groups them visually.
	/// </summary>
	public SoundGroupMany scream;
	public SoundGroupMany blueBallFire;
	public SoundGroupMany redBallFire;
	public SoundGroupMany hurt;
	public SoundGroupOneFadeAble die;


    //Miniboss Sounds
    public SoundGroupOne slam;
    public SoundGroupOne meleeFlurry;
    public SoundGroupMany move;


	/// <summary>
	/// Retains the first five groups, then slam, meleeFlurry and move. The blank line mirrors the
	/// field grouping and has no effect on execution.
	/// </summary>
	public override void Retain() {
		scream.Retain();
		blueBallFire.Retain();
		redBallFire.Retain();
		hurt.Retain();
		die.Retain();

        slam.Retain();
        meleeFlurry.Retain();
        move.Retain();
	}

	/// <summary>
	/// Release order matches Retain exactly, including the split between the two blocks of fields.
	/// </summary>
	public override void Release() {
		scream.Release();
		blueBallFire.Release();
		redBallFire.Release();
		hurt.Release();
		die.Release();

        slam.Release();
        meleeFlurry.Release();
        move.Release();
	}

    /// <summary>
    /// Declared without override, so it cannot be reached through an ISoundGroup reference. A
    /// caller needs the concrete CultLeaderSounds type.
    /// </summary>
    public void PreloadPersistentSounds() {
        scream.PreloadPersistentSounds();
        blueBallFire.PreloadPersistentSounds();
        redBallFire.PreloadPersistentSounds();
        hurt.PreloadPersistentSounds();
        die.PreloadPersistentSounds();

        slam.PreloadPersistentSounds();
        meleeFlurry.PreloadPersistentSounds();
        move.PreloadPersistentSounds();
    }

	/// <summary>
	/// Resets all eight groups, the miniboss ones included.
	/// </summary>
	public override void Reset() {
		scream.Reset();
		blueBallFire.Reset();
		redBallFire.Reset();
		hurt.Reset();
		die.Reset();

        slam.Reset();
        meleeFlurry.Reset();
        move.Reset();
	}

	/// <summary>
	/// Yields the refs of eight groups back to back: all of scream's, then all of blueBallFire's,
	/// and so on down to move's.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
		foreach (var x in scream.AllClipLinkRefs()) yield return x;
		foreach (var x in blueBallFire.AllClipLinkRefs()) yield return x;
		foreach (var x in redBallFire.AllClipLinkRefs()) yield return x;
		foreach (var x in hurt.AllClipLinkRefs()) yield return x;
		foreach (var x in die.AllClipLinkRefs()) yield return x;

		foreach (var x in slam.AllClipLinkRefs()) yield return x;
		foreach (var x in meleeFlurry.AllClipLinkRefs()) yield return x;
		foreach (var x in move.AllClipLinkRefs()) yield return x;
	}
}

// Sounds for Oleg (his little dreien)
// Should be attached to the OlegHead game object.
[Serializable]
public class OlegHeadSounds : ISoundGroup {
	/// <summary>
	/// Holds ten groups. jellyBoiFall, jellyBoiJump, turnOnGeneratorScreen and dash are driven by
	/// the same calls as the combat groups, so this container makes no difference between them.
	/// </summary>
	public SoundGroupMany blueBallFire;
	public SoundGroupMany redBallFire;
	public SoundGroupMany ball_OrbitAmbiance;
    public SoundGroupOneFadeAble hitByBall;
	public SoundGroupOneFadeAble die;
	public SoundGroupMany hurt;
	public SoundGroupOne jellyBoiFall;
	public SoundGroupOne jellyBoiJump;
    public SoundGroupOne turnOnGeneratorScreen;
    public SoundGroupOne dash;


	/// <summary>
	/// Ten Retain calls in field order, ending with turnOnGeneratorScreen and dash.
	/// </summary>
	public override void Retain() {
		blueBallFire.Retain();
		redBallFire.Retain();
		ball_OrbitAmbiance.Retain();
        hitByBall.Retain();
		die.Retain();
		hurt.Retain();
		jellyBoiFall.Retain();
		jellyBoiJump.Retain();
        turnOnGeneratorScreen.Retain();
        dash.Retain();
	}

	/// <summary>
	/// Mirrors Retain field for field, so any group Retain reaches is released here too.
	/// </summary>
	public override void Release() {
		blueBallFire.Release();
		redBallFire.Release();
		ball_OrbitAmbiance.Release();
        hitByBall.Release();
		die.Release();
		hurt.Release();
		jellyBoiFall.Release();
		jellyBoiJump.Release();
        turnOnGeneratorScreen.Release();
        dash.Release();
	}

    /// <summary>
    /// Not an override. Calls through ISoundGroup do not reach it, so the concrete OlegHeadSounds
    /// type is needed.
    /// </summary>
    public void PreloadPersistentSounds() {
        blueBallFire.PreloadPersistentSounds();
        redBallFire.PreloadPersistentSounds();
        ball_OrbitAmbiance.PreloadPersistentSounds();
        hitByBall.PreloadPersistentSounds();
        die.PreloadPersistentSounds();
        hurt.PreloadPersistentSounds();
        jellyBoiFall.PreloadPersistentSounds();
        jellyBoiJump.PreloadPersistentSounds();
        turnOnGeneratorScreen.PreloadPersistentSounds();
        dash.PreloadPersistentSounds();
    }

	/// <summary>
	/// Forwards Reset to all ten groups with no extra state to clear.
	/// </summary>
	public override void Reset() {
		blueBallFire.Reset();
		redBallFire.Reset();
		ball_OrbitAmbiance.Reset();
        hitByBall.Reset();
		die.Reset();
		hurt.Reset();
		jellyBoiFall.Reset();
		jellyBoiJump.Reset();
        turnOnGeneratorScreen.Reset();
        dash.Reset();
	}

	/// <summary>
	/// The braced loop bodies behave the same as the one-line yield loops in the other classes.
	/// Yield order is the field order, starting with blueBallFire and ending with dash.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
		foreach (var x in blueBallFire.AllClipLinkRefs()) {
			yield return x;
		}
		foreach (var x in redBallFire.AllClipLinkRefs()) {
			yield return x;
		}
		foreach (var x in ball_OrbitAmbiance.AllClipLinkRefs()) {
			yield return x;
		}
		foreach (var x in hitByBall.AllClipLinkRefs()) {
			yield return x;
		}
		foreach (var x in die.AllClipLinkRefs()) {
			yield return x;
		}
		foreach (var x in hurt.AllClipLinkRefs()) {
			yield return x;
		}
		foreach (var x in jellyBoiFall.AllClipLinkRefs()) {
			yield return x;
		}
		foreach (var x in jellyBoiJump.AllClipLinkRefs()) {
			yield return x;
		}
        foreach (var x in turnOnGeneratorScreen.AllClipLinkRefs()) {
            yield return x;
        }
        foreach (var x in dash.AllClipLinkRefs()) {
            yield return x;
        }
	}
}

// Sounds for Valera.
// Should be attached to the ValeraEnemy game object.
[Serializable]
public class ValeraSounds : ISoundGroup {
	/// <summary>
	/// Has the same five field names and types as OlegSpectreSounds further down. The two are
	/// separate classes, so a change made to one does not carry over to the other.
	/// </summary>
	public SoundGroupMany blueBallFire;
	public SoundGroupMany redBallFire;
	public SoundGroupMany hurt;
	public SoundGroupOneFadeAble die;
    public SoundGroupOneFadeAble hitByBall;


	/// <summary>
	/// Five calls in field declaration order.
	/// </summary>
	public override void Retain() {
        blueBallFire.Retain();
        redBallFire.Retain();
        hurt.Retain();
        die.Retain();
        hitByBall.Retain();
	}

	/// <summary>
	/// Releases exactly the fields that Retain retains.
	/// </summary>
	public override void Release() {
        blueBallFire.Release();
        redBallFire.Release();
        hurt.Release();
        die.Release();
        hitByBall.Release();
    }

    /// <summary>
    /// Declared without override, so only a reference typed as ValeraSounds can call it.
    /// </summary>
    public void PreloadPersistentSounds() {
        blueBallFire.PreloadPersistentSounds();
        redBallFire.PreloadPersistentSounds();
        hurt.PreloadPersistentSounds();
        die.PreloadPersistentSounds();
        hitByBall.PreloadPersistentSounds();
    }

	/// <summary>
	/// Forwards Reset to all five groups.
	/// </summary>
	public override void Reset() {
        blueBallFire.Reset();
        redBallFire.Reset();
        hurt.Reset();
        die.Reset();
        hitByBall.Reset();
    }

	/// <summary>
	/// Yields blueBallFire's refs first and hitByBall's last. For example, if each group yields one
	/// ref, the sequence has five refs in field order.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
        foreach (var x in blueBallFire.AllClipLinkRefs()) yield return x;
        foreach (var x in redBallFire.AllClipLinkRefs()) yield return x;
        foreach (var x in hurt.AllClipLinkRefs()) yield return x;
        foreach (var x in die.AllClipLinkRefs()) yield return x;
        foreach (var x in hitByBall.AllClipLinkRefs()) yield return x;
    }
}

// Sounds for Deeds.
// Should be attached to the DefenseGrid game object.
[Serializable]
public class DefenseGridSounds : ISoundGroup {
	/// <summary>
	/// Holds seven groups, none of them SoundGroupMany except lightTransition.
	/// </summary>
	public SoundGroupOne magicBallToss;
	public SoundGroupOne doorClose;
	public SoundGroupOne doorOpen;
	public SoundGroupOne gateMoving;
	public SoundGroupOneFadeAble batteryContact;
	public SoundGroupOneFadeAble countDown;
	public SoundGroupMany lightTransition;

	/// <summary>
	/// Seven Retain calls in field order, from magicBallToss to lightTransition.
	/// </summary>
	public override void Retain() {
		magicBallToss.Retain();
		doorClose.Retain();
		doorOpen.Retain();
		gateMoving.Retain();
		batteryContact.Retain();
		countDown.Retain();
		lightTransition.Retain();
	}

	/// <summary>
	/// Same seven fields in the same order as Retain.
	/// </summary>
	public override void Release() {
		magicBallToss.Release();
		doorClose.Release();
		doorOpen.Release();
		gateMoving.Release();
		batteryContact.Release();
		countDown.Release();
		lightTransition.Release();
	}

    /// <summary>
    /// Not an override. It is reachable only when the caller holds a DefenseGridSounds-typed
    /// reference.
    /// </summary>
    public void PreloadPersistentSounds() {
        magicBallToss.PreloadPersistentSounds();
        doorClose.PreloadPersistentSounds();
        doorOpen.PreloadPersistentSounds();
        gateMoving.PreloadPersistentSounds();
        batteryContact.PreloadPersistentSounds();
        countDown.PreloadPersistentSounds();
        lightTransition.PreloadPersistentSounds();
    }

	/// <summary>
	/// Forwards Reset to the seven groups.
	/// </summary>
	public override void Reset() {
		magicBallToss.Reset();
		doorClose.Reset();
		doorOpen.Reset();
		gateMoving.Reset();
		batteryContact.Reset();
		countDown.Reset();
		lightTransition.Reset();
	}

	/// <summary>
	/// Joins the seven groups' refs into one lazy sequence. A group with no refs adds nothing, and
	/// the others still appear in field order.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
		foreach (var x in magicBallToss.AllClipLinkRefs()) yield return x;
		foreach (var x in doorClose.AllClipLinkRefs()) yield return x;
		foreach (var x in doorOpen.AllClipLinkRefs()) yield return x;
		foreach (var x in gateMoving.AllClipLinkRefs()) yield return x;
		foreach (var x in batteryContact.AllClipLinkRefs()) yield return x;
		foreach (var x in countDown.AllClipLinkRefs()) yield return x;
		foreach (var x in lightTransition.AllClipLinkRefs()) yield return x;
	}
}

// Sounds for Potatoes.
// Should be attached to the PotatoSoldier game object.
[Serializable]
public class PotatoSounds : ISoundGroup {
	/// <summary>
	/// pasta is the only SoundGroupTriPolarized field in this file. It is still driven only through
	/// the same five calls, so this class relies on nothing specific to that type.
	/// </summary>
	public SoundGroupOne attack;
	public SoundGroupOne handItemUse;
	public SoundGroupOne beginCharge;
    public SoundGroupOne spawn;
    public SoundGroupOne die;
    public SoundGroupTriPolarized pasta;


	/// <summary>
	/// Blank lines split attack, handItemUse and beginCharge, then spawn and die, then pasta. The
	/// calls still run straight through in field order.
	/// </summary>
	public override void Retain() {
		attack.Retain();
		handItemUse.Retain();
		beginCharge.Retain();
		
		spawn.Retain();
		die.Retain();
		
		pasta.Retain();
	}

	/// <summary>
	/// Releases the same six groups with the same grouping as Retain.
	/// </summary>
	public override void Release() {
		attack.Release();
		handItemUse.Release();
		beginCharge.Release();
		
		spawn.Release();
		die.Release();
		
		pasta.Release();
	}

    /// <summary>
    /// Declared without override, so ISoundGroup callers cannot reach it.
    /// </summary>
    public void PreloadPersistentSounds() {
        attack.PreloadPersistentSounds();
        handItemUse.PreloadPersistentSounds();
        beginCharge.PreloadPersistentSounds();

        spawn.PreloadPersistentSounds();
        die.PreloadPersistentSounds();

        pasta.PreloadPersistentSounds();
    }

	/// <summary>
	/// Resets all six groups, including pasta.
	/// </summary>
	public override void Reset() {
		attack.Reset();
		handItemUse.Reset();
		beginCharge.Reset();
		
		spawn.Reset();
		die.Reset();
		
		pasta.Reset();
	}

	/// <summary>
	/// Yields the refs of the first three groups, then spawn and die, then pasta's refs last.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
		foreach (var x in attack.AllClipLinkRefs()) yield return x;
		foreach (var x in handItemUse.AllClipLinkRefs()) yield return x;
		foreach (var x in beginCharge.AllClipLinkRefs()) yield return x;

		foreach (var x in spawn.AllClipLinkRefs()) yield return x;
		foreach (var x in die.AllClipLinkRefs()) yield return x;

		foreach (var x in pasta.AllClipLinkRefs()) yield return x;
	}
}

/// <summary>
/// Holds fourteen groups: six SoundGroupMany fields followed by eight SoundGroupOne fields.
/// </summary>
[Serializable]
public class PorresSounds : ISoundGroup {
    public SoundGroupMany hurt;
    public SoundGroupMany hello;
    public SoundGroupMany yes;
    public SoundGroupMany goal;
    public SoundGroupMany gainRage;
    public SoundGroupMany loseRage;
    public SoundGroupOne beginCharge;
    public SoundGroupOne melee;
    public SoundGroupOne shootGun;
    public SoundGroupOne specialCharge;
    public SoundGroupOne specialAttack;
    public SoundGroupOne spawn;
    public SoundGroupOne throwNet;
    public SoundGroupOne roll;


    /// <summary>
    /// Fourteen Retain calls in field order. The trailing blank lines inside the body do nothing.
    /// </summary>
    public override void Retain() {
        hurt.Retain();
        hello.Retain();
        yes.Retain();
        goal.Retain();
        gainRage.Retain();
        loseRage.Retain();
        beginCharge.Retain();
        melee.Retain();
        shootGun.Retain();
        specialCharge.Retain();
        specialAttack.Retain();
        spawn.Retain();
        throwNet.Retain();
        roll.Retain();


    }

    /// <summary>
    /// Releases the fourteen groups in the same order as Retain.
    /// </summary>
    public override void Release() {
        hurt.Release();
        hello.Release();
        yes.Release();
        goal.Release();
        gainRage.Release();
        loseRage.Release();
        beginCharge.Release();
        melee.Release();
        shootGun.Release();
        specialCharge.Release();
        specialAttack.Release();
        spawn.Release();
        throwNet.Release();
        roll.Release();

    

    }

    /// <summary>
    /// Not an override, so the caller must hold a PorresSounds-typed reference to preload.
    /// </summary>
    public void PreloadPersistentSounds() {
        hurt.PreloadPersistentSounds();
        hello.PreloadPersistentSounds();
        yes.PreloadPersistentSounds();
        goal.PreloadPersistentSounds();
        gainRage.PreloadPersistentSounds();
        loseRage.PreloadPersistentSounds();
        beginCharge.PreloadPersistentSounds();
        melee.PreloadPersistentSounds();
        shootGun.PreloadPersistentSounds();
        specialCharge.PreloadPersistentSounds();
        specialAttack.PreloadPersistentSounds();
        spawn.PreloadPersistentSounds();
        throwNet.PreloadPersistentSounds();
        roll.PreloadPersistentSounds();


    }

    /// <summary>
    /// Forwards Reset to all fourteen groups.
    /// </summary>
    public override void Reset() {
        hurt.Reset();
        hello.Reset();
        yes.Reset();
        goal.Reset();
        gainRage.Reset();
        loseRage.Reset();
        beginCharge.Reset();
        melee.Reset();
        shootGun.Reset();
        specialCharge.Reset();
        specialAttack.Reset();
        spawn.Reset();
        throwNet.Reset();
        roll.Reset();

    }

	/// <summary>
	/// Lazily yields the refs from hurt through roll. Stopping early leaves later groups, such as
	/// throwNet and roll, unvisited.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
        foreach (var x in hurt.AllClipLinkRefs()) yield return x;
        foreach (var x in hello.AllClipLinkRefs()) yield return x;
        foreach (var x in yes.AllClipLinkRefs()) yield return x;
        foreach (var x in goal.AllClipLinkRefs()) yield return x;
        foreach (var x in gainRage.AllClipLinkRefs()) yield return x;
        foreach (var x in loseRage.AllClipLinkRefs()) yield return x;
        foreach (var x in beginCharge.AllClipLinkRefs()) yield return x;
        foreach (var x in melee.AllClipLinkRefs()) yield return x;
        foreach (var x in shootGun.AllClipLinkRefs()) yield return x;
        foreach (var x in specialCharge.AllClipLinkRefs()) yield return x;
        foreach (var x in specialAttack.AllClipLinkRefs()) yield return x;
        foreach (var x in spawn.AllClipLinkRefs()) yield return x;
        foreach (var x in throwNet.AllClipLinkRefs()) yield return x;
        foreach (var x in roll.AllClipLinkRefs()) yield return x;
    }
}

// NOTE: There were briefly a bunch of specific "clipLink_Butts_Roll" links here, but that turned out to not be that necessary seeing as
//   we don't have subtitles or anything of the sort right now. They can be put back here if needs require it.
[Serializable]
public class PotatoHeroSounds : ISoundGroup {
    /// <summary>
    /// The fields under the Kriff heading live in this same container. Retaining, releasing,
    /// preloading or resetting this object therefore also covers all eight kriff groups, and this
    /// class gives no way to handle them separately.
    /// </summary>
    public SoundGroupMany roll;
	public SoundGroupOne handItemUse;
	public SoundGroupOne beginCharge;
    public SoundGroupMany hurt;
    public SoundGroupOne die;
    public SoundGroupOne allyGottenHit;


    // Kriff sounds (the pet enemy)
    public SoundGroupOne kriffAttack;
    public SoundGroupOne kriffSpawn;
    public SoundGroupOne kriffMove;
    public SoundGroupMany kriffYes;
    public SoundGroupMany kriffImpatientWhimper;
    public SoundGroupMany kriffAccidentalBite;
    public SoundGroupMany kriffHello;
    public SoundGroupOne kriffGetTogetherNow;


    /// <summary>
    /// Retains the six base groups, then the eight kriff groups, in declaration order.
    /// </summary>
    public override void Retain() {
        roll.Retain();
		handItemUse.Retain();
        beginCharge.Retain();
        hurt.Retain();
        die.Retain();
        allyGottenHit.Retain();

        kriffAttack.Retain();
        kriffSpawn.Retain();
        kriffMove.Retain();
        kriffYes.Retain();
        kriffImpatientWhimper.Retain();
        kriffAccidentalBite.Retain();
        kriffHello.Retain();
        kriffGetTogetherNow.Retain();
	}

	/// <summary>
	/// Mirrors Retain, including the kriff block, so both blocks stay paired.
	/// </summary>
	public override void Release() {
        roll.Release();
        handItemUse.Release();
        beginCharge.Release();
        hurt.Release();
        die.Release();
        allyGottenHit.Release();
        
        kriffAttack.Release();
        kriffSpawn.Release();
        kriffMove.Release();
        kriffYes.Release();
        kriffImpatientWhimper.Release();
        kriffAccidentalBite.Release();
        kriffHello.Release();
        kriffGetTogetherNow.Release();
	}

    /// <summary>
    /// Declared without override. Only a PotatoHeroSounds-typed reference reaches it.
    /// </summary>
    public void PreloadPersistentSounds() {
        roll.PreloadPersistentSounds();
        handItemUse.PreloadPersistentSounds();
        beginCharge.PreloadPersistentSounds();
        hurt.PreloadPersistentSounds();
        die.PreloadPersistentSounds();
        allyGottenHit.PreloadPersistentSounds();

        kriffAttack.PreloadPersistentSounds();
        kriffSpawn.PreloadPersistentSounds();
        kriffMove.PreloadPersistentSounds();
        kriffYes.PreloadPersistentSounds();
        kriffImpatientWhimper.PreloadPersistentSounds();
        kriffAccidentalBite.PreloadPersistentSounds();
        kriffHello.PreloadPersistentSounds();
        kriffGetTogetherNow.PreloadPersistentSounds();
    }

	/// <summary>
	/// Resets the base groups and then the kriff groups.
	/// </summary>
	public override void Reset() {
        roll.Reset();
        handItemUse.Reset();
        beginCharge.Reset();
        hurt.Reset();
        die.Reset();
        allyGottenHit.Reset();

        kriffAttack.Reset();
        kriffSpawn.Reset();
        kriffMove.Reset();
        kriffYes.Reset();
        kriffImpatientWhimper.Reset();
        kriffAccidentalBite.Reset();
        kriffHello.Reset();
        kriffGetTogetherNow.Reset();
	}

	/// <summary>
	/// Yields the base groups' refs first, then the kriff groups' refs in field order, ending with
	/// kriffGetTogetherNow.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
        foreach (var x in roll.AllClipLinkRefs()) yield return x;
        foreach (var x in handItemUse.AllClipLinkRefs()) yield return x;
        foreach (var x in beginCharge.AllClipLinkRefs()) yield return x;
        foreach (var x in hurt.AllClipLinkRefs()) yield return x;
        foreach (var x in die.AllClipLinkRefs()) yield return x;
        foreach (var x in allyGottenHit.AllClipLinkRefs()) yield return x;

        foreach (var x in kriffAttack.AllClipLinkRefs()) yield return x;
        foreach (var x in kriffSpawn.AllClipLinkRefs()) yield return x;
        foreach (var x in kriffMove.AllClipLinkRefs()) yield return x;
        foreach (var x in kriffYes.AllClipLinkRefs()) yield return x;
        foreach (var x in kriffImpatientWhimper.AllClipLinkRefs()) yield return x;
        foreach (var x in kriffAccidentalBite.AllClipLinkRefs()) yield return x;
        foreach (var x in kriffHello.AllClipLinkRefs()) yield return x;
        foreach (var x in kriffGetTogetherNow.AllClipLinkRefs()) yield return x;
	}
}


// Sounds for Oleg Spectre
// Should be attached to the OlegSpectre game object
[Serializable]
public class OlegSpectreSounds : ISoundGroup {
    /// <summary>
    /// Same five field names and types as ValeraSounds, kept as an independent class.
    /// </summary>
    public SoundGroupMany blueBallFire;
    public SoundGroupMany redBallFire;
    public SoundGroupMany hurt;
    public SoundGroupOneFadeAble die;
    public SoundGroupOneFadeAble hitByBall;
    


    /// <summary>
    /// Five Retain calls in field order.
    /// </summary>
    public override void Retain() {
        blueBallFire.Retain();
        redBallFire.Retain();
        hurt.Retain();
        die.Retain();
        hitByBall.Retain();
    }

    /// <summary>
    /// Releases the same five groups.
    /// </summary>
    public override void Release() {
        blueBallFire.Release();
        redBallFire.Release();
        hurt.Release();
        die.Release();
        hitByBall.Release();
    }

    /// <summary>
    /// Not an override, so ISoundGroup callers cannot reach it.
    /// </summary>
    public void PreloadPersistentSounds() {
        blueBallFire.PreloadPersistentSounds();
        redBallFire.PreloadPersistentSounds();
        hurt.PreloadPersistentSounds();
        die.PreloadPersistentSounds();
        hitByBall.PreloadPersistentSounds();
    }

    /// <summary>
    /// Forwards Reset to the five groups.
    /// </summary>
    public override void Reset() {
        blueBallFire.Reset();
        redBallFire.Reset();
        hurt.Reset();
        die.Reset();
        hitByBall.Reset();
    }

    /// <summary>
    /// Braced loops with the same effect as the one-line form. Refs come out in field order, ending
    /// with hitByBall's.
    /// </summary>
    public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
        foreach (var x in blueBallFire.AllClipLinkRefs()) {
            yield return x;
        }
        foreach (var x in redBallFire.AllClipLinkRefs()) {
            yield return x;
        }
        foreach (var x in hurt.AllClipLinkRefs()) {
            yield return x;
        }
        foreach (var x in die.AllClipLinkRefs()) {
            yield return x;
        }
        foreach (var x in hitByBall.AllClipLinkRefs()) {
            yield return x;
        }
    }
}

[Serializable]
public class IsotopeSounds : ISoundGroup {

    /// <summary>
    /// Holds nineteen groups in three blocks: six voice_ groups, six FX_ groups, and seven FX_
    /// groups that start with FX_Magnet_Activate. Every method below repeats this block order.
    /// </summary>
    public SoundGroupOne voice_Grunt;
    public SoundGroupOne voice_Pain;
    public SoundGroupOne voice_Energy;
    public SoundGroupOne voice_Reload;
    public SoundGroupOne voice_RadiationRelease;
    public SoundGroupOne voice_RadioReply;

    public SoundGroupOne FX_Upward;
    public SoundGroupOne FX_Impact;
    public SoundGroupOne FX_MoanLaser;
    public SoundGroupMany FX_Raining_Loop;
    public SoundGroupOne FX_Radiation_Burst;
    public SoundGroupMany FX_Gravitational;

    public SoundGroupOne FX_Magnet_Activate;
    public SoundGroupOne FX_Magnet_Deactivate;
    public SoundGroupOne FX_Magnet_Failure;
    public SoundGroupMany FX_Magnatron_Pull_Loop;
    public SoundGroupOne FX_Magnatron_Opening;
    public SoundGroupMany FX_Magnatron_Pushback;
    public SoundGroupMany FX_Magnetostacticon_Loop;



    /// <summary>
    /// Retains the three blocks in order: voice, then the first FX block, then the block that
    /// starts with FX_Magnet_Activate.
    /// </summary>
    public override void Retain() {
        voice_Grunt.Retain();
        voice_Pain.Retain();
        voice_Energy.Retain();
        voice_Reload.Retain();
        voice_RadiationRelease.Retain();
        voice_RadioReply.Retain();

        FX_Upward.Retain();
        FX_Impact.Retain();
        FX_MoanLaser.Retain();
        FX_Raining_Loop.Retain();
        FX_Radiation_Burst.Retain();
        FX_Gravitational.Retain();

        FX_Magnet_Activate.Retain();
        FX_Magnet_Deactivate.Retain();
        FX_Magnet_Failure.Retain();
        FX_Magnatron_Pull_Loop.Retain();
        FX_Magnatron_Opening.Retain();
        FX_Magnatron_Pushback.Retain();
        FX_Magnetostacticon_Loop.Retain();
    }

    /// <summary>
    /// Releases the same nineteen groups in the same block order as Retain.
    /// </summary>
    public override void Release() {
        voice_Grunt.Release();
        voice_Pain.Release();
        voice_Energy.Release();
        voice_Reload.Release();
        voice_RadiationRelease.Release();
        voice_RadioReply.Release();

        FX_Upward.Release();
        FX_Impact.Release();
        FX_MoanLaser.Release();
        FX_Raining_Loop.Release();
        FX_Radiation_Burst.Release();
        FX_Gravitational.Release();

        FX_Magnet_Activate.Release();
        FX_Magnet_Deactivate.Release();
        FX_Magnet_Failure.Release();
        FX_Magnatron_Pull_Loop.Release();
        FX_Magnatron_Opening.Release();
        FX_Magnatron_Pushback.Release();
        FX_Magnetostacticon_Loop.Release();
    }

    /// <summary>
    /// Declared without override. A caller needs an IsotopeSounds-typed reference to preload these
    /// groups.
    /// </summary>
    public void PreloadPersistentSounds() {
        voice_Grunt.PreloadPersistentSounds();
        voice_Pain.PreloadPersistentSounds();
        voice_Energy.PreloadPersistentSounds();
        voice_Reload.PreloadPersistentSounds();
        voice_RadiationRelease.PreloadPersistentSounds();
        voice_RadioReply.PreloadPersistentSounds();

        FX_Upward.PreloadPersistentSounds();
        FX_Impact.PreloadPersistentSounds();
        FX_MoanLaser.PreloadPersistentSounds();
        FX_Raining_Loop.PreloadPersistentSounds();
        FX_Radiation_Burst.PreloadPersistentSounds();
        FX_Gravitational.PreloadPersistentSounds();

        FX_Magnet_Activate.PreloadPersistentSounds();
        FX_Magnet_Deactivate.PreloadPersistentSounds();
        FX_Magnet_Failure.PreloadPersistentSounds();
        FX_Magnatron_Pull_Loop.PreloadPersistentSounds();
        FX_Magnatron_Opening.PreloadPersistentSounds();
        FX_Magnatron_Pushback.PreloadPersistentSounds();
        FX_Magnetostacticon_Loop.PreloadPersistentSounds();
    }

    /// <summary>
    /// Forwards Reset to all nineteen groups.
    /// </summary>
    public override void Reset() {
        voice_Grunt.Reset();
        voice_Pain.Reset();
        voice_Energy.Reset();
        voice_Reload.Reset();
        voice_RadiationRelease.Reset();
        voice_RadioReply.Reset();

        FX_Upward.Reset();
        FX_Impact.Reset();
        FX_MoanLaser.Reset();
        FX_Raining_Loop.Reset();
        FX_Radiation_Burst.Reset();
        FX_Gravitational.Reset();

        FX_Magnet_Activate.Reset();
        FX_Magnet_Deactivate.Reset();
        FX_Magnet_Failure.Reset();
        FX_Magnatron_Pull_Loop.Reset();
        FX_Magnatron_Opening.Reset();
        FX_Magnatron_Pushback.Reset();
        FX_Magnetostacticon_Loop.Reset();
    }

    /// <summary>
    /// Produces one lazy sequence of refs. The voice_ groups' refs come first and
    /// FX_Magnetostacticon_Loop's come last. An early stop leaves the later FX blocks unvisited.
    /// </summary>
    public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
        foreach (var x in voice_Grunt.AllClipLinkRefs()) yield return x;
        foreach (var x in voice_Pain.AllClipLinkRefs()) yield return x;
        foreach (var x in voice_Energy.AllClipLinkRefs()) yield return x;
        foreach (var x in voice_Reload.AllClipLinkRefs()) yield return x;
        foreach (var x in voice_RadiationRelease.AllClipLinkRefs()) yield return x;
        foreach (var x in voice_RadioReply.AllClipLinkRefs()) yield return x;

        foreach (var x in FX_Upward.AllClipLinkRefs()) yield return x;
        foreach (var x in FX_Impact.AllClipLinkRefs()) yield return x;
        foreach (var x in FX_MoanLaser.AllClipLinkRefs()) yield return x;
        foreach (var x in FX_Raining_Loop.AllClipLinkRefs()) yield return x;
        foreach (var x in FX_Radiation_Burst.AllClipLinkRefs()) yield return x;
        foreach (var x in FX_Gravitational.AllClipLinkRefs()) yield return x;

        foreach (var x in FX_Magnet_Activate.AllClipLinkRefs()) yield return x;
        foreach (var x in FX_Magnet_Deactivate.AllClipLinkRefs()) yield return x;
        foreach (var x in FX_Magnet_Failure.AllClipLinkRefs()) yield return x;
        foreach (var x in FX_Magnatron_Pull_Loop.AllClipLinkRefs()) yield return x;
        foreach (var x in FX_Magnatron_Opening.AllClipLinkRefs()) yield return x;
        foreach (var x in FX_Magnatron_Pushback.AllClipLinkRefs()) yield return x;
        foreach (var x in FX_Magnetostacticon_Loop.AllClipLinkRefs()) yield return x;
    }
}

/// <summary>
/// Uses the fully qualified System.Serializable, which is the same attribute the other classes
/// apply through the using directive.
/// </summary>
[System.Serializable]
public class KunlunSounds : ISoundGroup {
    /// <summary>
    /// Holds eight groups. killfieldOn and killfieldOff are SoundGroupOneFadeAble here.
    /// </summary>
    public SoundGroupOne scream;
    public SoundGroupMany blueBallFire;
    public SoundGroupMany redBallFire;
    public SoundGroupOneFadeAble killfieldOn;
    public SoundGroupOneFadeAble hitByBall;
    public SoundGroupOneFadeAble killfieldOff;
    public SoundGroupOneFadeAble die;
    public SoundGroupMany hurt;

    /// <summary>
    /// Eight Retain calls in field order.
    /// </summary>
    public override void Retain() {
        scream.Retain();
        blueBallFire.Retain();
        redBallFire.Retain();
        killfieldOn.Retain();
        hitByBall.Retain();
        killfieldOff.Retain();
        die.Retain();
        hurt.Retain();
    }

    /// <summary>
    /// Releases the same eight groups that Retain retains.
    /// </summary>
    public override void Release() {
        scream.Release();
        blueBallFire.Release();
        redBallFire.Release();
        killfieldOn.Release();
        hitByBall.Release();
        killfieldOff.Release();
        die.Release();
        hurt.Release();
    }

    /// <summary>
    /// Not an override, so only a KunlunSounds-typed reference can call it.
    /// </summary>
    public void PreloadPersistentSounds() {
        scream.PreloadPersistentSounds();
        blueBallFire.PreloadPersistentSounds();
        redBallFire.PreloadPersistentSounds();
        killfieldOn.PreloadPersistentSounds();
        hitByBall.PreloadPersistentSounds();
        killfieldOff.PreloadPersistentSounds();
        die.PreloadPersistentSounds();
        hurt.PreloadPersistentSounds();
    }

    /// <summary>
    /// Forwards Reset to the eight groups.
    /// </summary>
    public override void Reset() {
        scream.Reset();
        blueBallFire.Reset();
        redBallFire.Reset();
        killfieldOn.Reset();
        hitByBall.Reset();
        killfieldOff.Reset();
        die.Reset();
        hurt.Reset();
    }

    /// <summary>
    /// Yields the refs from scream through hurt, in that order.
    /// </summary>
    public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
        foreach (var x in scream.AllClipLinkRefs()) yield return x;
        foreach (var x in blueBallFire.AllClipLinkRefs()) yield return x;
        foreach (var x in redBallFire.AllClipLinkRefs()) yield return x;
        foreach (var x in killfieldOn.AllClipLinkRefs()) yield return x;
        foreach (var x in hitByBall.AllClipLinkRefs()) yield return x;
        foreach (var x in killfieldOff.AllClipLinkRefs()) yield return x;
        foreach (var x in die.AllClipLinkRefs()) yield return x;
        foreach (var x in hurt.AllClipLinkRefs()) yield return x;
    }
}

/// <summary>
/// killfieldOn is a SoundGroupMany here, while KunlunSounds declares a field with the same name as
/// SoundGroupOneFadeAble. Matching names across these classes do not mean matching types.
/// </summary>
[System.Serializable]
public class NikolaiSounds : ISoundGroup {
    public SoundGroupMany blueBallFire;
    public SoundGroupMany redBallFire;
    public SoundGroupMany killfieldOn;
    public SoundGroupOneFadeAble hitByBall;
    public SoundGroupOneFadeAble hitByBallElectrical;
    public SoundGroupOneFadeAble killfieldOff;
    public SoundGroupOneFadeAble die;
    public SoundGroupOneFadeAble lightOn;
    public SoundGroupOneFadeAble pullLever;
    public SoundGroupOne closeShields;
    public SoundGroupOne openShields;
    public SoundGroupOne olegMachineClang;
    public SoundGroupOne electricZap;
    public SoundGroupMany hurt;

    /// <summary>
    /// Fourteen Retain calls in field order, ending with hurt.
    /// </summary>
    public override void Retain() {
        blueBallFire.Retain();
        redBallFire.Retain();
        killfieldOn.Retain();
        hitByBall.Retain();
        hitByBallElectrical.Retain();
        killfieldOff.Retain();
        die.Retain();
        lightOn.Retain();
        pullLever.Retain();
        closeShields.Retain();
        openShields.Retain();
        olegMachineClang.Retain();
        electricZap.Retain();
        hurt.Retain();
    }

    /// <summary>
    /// Releases the same fourteen groups as Retain, in the same order.
    /// </summary>
    public override void Release() {
        blueBallFire.Release();
        redBallFire.Release();
        killfieldOn.Release();
        hitByBall.Release();
        hitByBallElectrical.Release();
        killfieldOff.Release();
        die.Release();
        lightOn.Release();
        pullLever.Release();
        closeShields.Release();
        openShields.Release();
        olegMachineClang.Release();
        electricZap.Release();
        hurt.Release();
    }

    /// <summary>
    /// Declared without override, so ISoundGroup callers do not reach it.
    /// </summary>
    public void PreloadPersistentSounds() {
        blueBallFire.PreloadPersistentSounds();
        redBallFire.PreloadPersistentSounds();
        killfieldOn.PreloadPersistentSounds();
        hitByBall.PreloadPersistentSounds();
        hitByBallElectrical.PreloadPersistentSounds();
        killfieldOff.PreloadPersistentSounds();
        die.PreloadPersistentSounds();
        lightOn.PreloadPersistentSounds();
        pullLever.PreloadPersistentSounds();
        closeShields.PreloadPersistentSounds();
        openShields.PreloadPersistentSounds();
        olegMachineClang.PreloadPersistentSounds();
        electricZap.PreloadPersistentSounds();
        hurt.PreloadPersistentSounds();
    }

    /// <summary>
    /// Forwards Reset to all fourteen groups.
    /// </summary>
    public override void Reset() {
        blueBallFire.Reset();
        redBallFire.Reset();
        killfieldOn.Reset();
        hitByBall.Reset();
        hitByBallElectrical.Reset();
        killfieldOff.Reset();
        die.Reset();
        lightOn.Reset();
        pullLever.Reset();
        closeShields.Reset();
        openShields.Reset();
        olegMachineClang.Reset();
        electricZap.Reset();
        hurt.Reset();
    }

    /// <summary>
    /// Lazily yields the refs of the fourteen groups, blueBallFire's first and hurt's last. If a
    /// group throws, the groups after it are never visited.
    /// </summary>
    public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
        foreach (var x in blueBallFire.AllClipLinkRefs()) yield return x;
        foreach (var x in redBallFire.AllClipLinkRefs()) yield return x;
        foreach (var x in killfieldOn.AllClipLinkRefs()) yield return x;
        foreach (var x in hitByBall.AllClipLinkRefs()) yield return x;
        foreach (var x in hitByBallElectrical.AllClipLinkRefs()) yield return x;
        foreach (var x in killfieldOff.AllClipLinkRefs()) yield return x;
        foreach (var x in die.AllClipLinkRefs()) yield return x;
        foreach (var x in lightOn.AllClipLinkRefs()) yield return x;
        foreach (var x in pullLever.AllClipLinkRefs()) yield return x;
        foreach (var x in closeShields.AllClipLinkRefs()) yield return x;
        foreach (var x in openShields.AllClipLinkRefs()) yield return x;
        foreach (var x in olegMachineClang.AllClipLinkRefs()) yield return x;
        foreach (var x in electricZap.AllClipLinkRefs()) yield return x;
        foreach (var x in hurt.AllClipLinkRefs()) yield return x;
    }
}
