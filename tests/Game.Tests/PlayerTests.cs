using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The player's abilities: the Player prefab and the level as the host builds them, driven by the keys
// of TeslagradInput's bindings, through the game's own classes.
public class PlayerTests : IDisposable
{
	readonly Scene level;

	public PlayerTests()
	{
		Engine.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("player").FullName;
		Scene.allScenes.Clear();
		Player.player = null;
		TeslagradInput.activeKeyBindings = new KeyBindings(TeslagradInput.standardKeyBindings.ToIntArray());
		var register = ScriptableObject.CreateInstance<SceneIndexRegister>();
		register.scenes = new[] { new SceneIndexEntry("100 Menu Cutscene", "Menu"), new SceneIndexEntry("101Start", "Start") };
		Resources.Add("Standard/SceneIndexRegister", register);
		HostScene.AddAssets();
		SavedGame.NewGame(1);
		level = HostLevel.BuildLevel("101Start");
	}

	public void Dispose() { TeslagradInput.activeKeyBindings = new KeyBindings(TeslagradInput.standardKeyBindings.ToIntArray()); }

	// ---- what the level holds ----

	T Box<T>(string name, Vector3 at, Vector3 size, bool trigger = false, int layer = 0) where T : Component
	{
		var o = new GameObject(name);
		o.SetActive(false);
		o.layer = layer;
		o.transform.parent = level.transform;
		o.transform.position = at;
		var box = o.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return o.GetComponent<T>() ?? o.AddComponent<T>();
	}
	static T Live<T>(T c) where T : Component { c.gameObject.SetActive(true); return c; }

	// A static magnet of that size, with the proximity area in which it acts (woken first, as the level has it).
	Attractor Magnet(Vector3 at, Vector3 size, Charge charge, float strength)
	{
		var body = Box<Transform>("Magnet", at, Vector3.one);
		body.localScale = size;
		var reach = Box<AttractorProximity>("Proximity", at, new Vector3(1.2f, 4, 10), true);
		reach.transform.parent = body;
		reach.transform.localScale = Vector3.one;
		Live(reach);
		Live(body);
		body.gameObject.SetActive(false);
		var a = body.gameObject.AddComponent<Attractor>();
		a.charge = charge;
		a.chargeable = true;
		a.strength = strength;
		a.proximity = reach;
		return Live(a);
	}

	static float Alpha(PopupElement e) { return e.renderer.material.color.a; }

	// The Player as JumpIntoGameMode makes it at a checkpoint (feet on the floor at x), with its gear and the
	// clips for that gear, past its first second of blocked input.
	Player Spawn(float x, Action<Player> gear = null)
	{
		var p = (Player)UnityEngine.Object.Instantiate(GameConfig.config.player, new Vector3(x, 0.75f, 0), Quaternion.identity);
		if (gear != null) gear(p);
		var c = PlayerAnimationsConfig.config;
		Player.SetAnimations(p.haveStaff ? c.staffEquippedAnimations : p.haveSuit ? c.suitEquippedAnimations : p.haveBlink ? c.bootsEquippedAnimations : c.noEquipmentAnimations, new List<exSpriteAnimClip>());
		p.RestartIdleAnimation();
		Engine.Seconds(1.1f);
		return p;
	}

	static void Key(KeyCode key, bool held) { Input.SetKey(key, held); }
	static void Press(KeyCode key, float seconds = 0.05f)
	{
		Input.SetKey(key, true);
		Engine.Seconds(seconds);
		Input.SetKey(key, false);
		Engine.Seconds(0.05f);
	}
	static void At(Vector3 expected, Component c)
	{
		Assert.True((c.transform.position - expected).magnitude < 0.02f, "at " + c.transform.position.ToString("F3") + ", not " + expected);
	}
	static string Playing(Player p) { return p.GetComponentInChildren<AnimationHandler>().GetComponent<exSpriteAnimation>().GetCurrentAnimation().name; }
	static SavedGameState Saved()
	{
		SavedGameState state = null;
		SavedGame.LoadPassively(1, s => state = s);
		for (int i = 0; state == null && i < 100; i++) { Engine.Frame(); System.Threading.Thread.Sleep(1); }
		return state;
	}

	// ---- climbing ----

	[Fact]
	public void ClimbsAWallAndOverItsLedgeButNotUpWhereAForbiddenAreaSaysNo()
	{
		// The host's climb clip ends with the player standing above the ledge; the warp out of it puts the body there.
		var p = Spawn(0);
		Live(Box<Climbable>("Wall", new Vector3(3, 3, 0), new Vector3(2, 6, 10)));
		var ledge = Live(Box<Ledge>("Ledge", new Vector3(2, 6, 0), new Vector3(0.4f, 0.4f, 10), true));
		Live(Box<Climbable>("OtherWall", new Vector3(-3, 3, 0), new Vector3(2, 6, 10)));
		Live(Box<ClimbUpForbiddenArea>("NoClimbing", new Vector3(-2.5f, 3, 0), new Vector3(2, 8, 10), true));

		Key(KeyCode.A, true);
		Key(KeyCode.W, true);
		Engine.Seconds(1.5f);
		Assert.True(p.climbUpForbidden);
		At(new Vector3(-1.75f, 0.75f, 0), p);   // at the wall, not up it
		Key(KeyCode.A, false);

		Key(KeyCode.D, true);
		bool hung = false;
		for (int i = 0; i < 1500 && !(hung && !p.rigidbody.isKinematic); i++)
		{
			Engine.Frame();
			hung |= p.rigidbody.isKinematic && p.transform.position == ledge.transform.position;
		}
		Key(KeyCode.D, false);
		Key(KeyCode.W, false);
		Engine.Seconds(0.5f);
		Assert.True(hung);
		Assert.False(p.climbUpForbidden);
		Assert.True(p.Grounded());
		At(new Vector3(2.35f, 6.75f, 0), p);   // on top of the wall
	}

	// ---- suit ----

	[Fact]
	public void SuitChargesThePlayerByToggleOrByHoldAsTheControlsChooseAndHoldsItToAMagneticCeiling()
	{
		var p = Spawn(0, q => q.haveSuit = true);
		var suit = p.GetComponent<Attractor>();
		var buttons = PlayerInputController.controller;
		var log = new List<string>();
		Engine.log = log.Add;

		Press(KeyCode.DownArrow);                        // standard controls: the suit toggles, → and ← charge it
		Assert.True(buttons.suitToggledOn);
		Key(KeyCode.RightArrow, true);
		Engine.Seconds(0.2f);
		Assert.True(suit.enabled);
		Assert.Equal(Charge.Positive, suit.charge);
		Key(KeyCode.LeftArrow, true);
		Key(KeyCode.RightArrow, false);
		Engine.Seconds(0.2f);
		Assert.Equal(Charge.Negative, suit.charge);
		Key(KeyCode.LeftArrow, false);
		Engine.Seconds(0.2f);
		Assert.False(suit.enabled);
		Assert.Equal(Charge.Neutral, suit.charge);
		Press(KeyCode.DownArrow);
		Assert.False(buttons.suitToggledOn);

		// The controls menu's choice without the toggle: the suit charges while PgDn / PgUp are held.
		TeslagradInput.UseSuitToggle(TeslagradInput.activeKeyBindings, true, false);
		Press(KeyCode.DownArrow);
		Assert.False(buttons.suitToggledOn);
		Key(KeyCode.PageUp, true);
		Engine.Seconds(0.2f);
		Assert.True(suit.enabled);
		Assert.Equal(Charge.Negative, suit.charge);
		Key(KeyCode.PageUp, false);
		Engine.Seconds(0.2f);
		Assert.False(suit.enabled);

		// Charged under a magnet of the other charge, the player is pulled up and walks along it.
		Magnet(new Vector3(10, 2.5f, 0), new Vector3(10, 1, 1), Charge.Negative, 3);
		Key(KeyCode.D, true);
		while (p.transform.position.x < 6) Engine.Frame();
		Key(KeyCode.D, false);
		Key(KeyCode.PageDown, true);
		Engine.Seconds(1.2f);                            // pulled up; the hang_land clip plays out
		Assert.Equal(1.25f, p.transform.position.y, 2);   // against the magnet's underside
		float x = p.transform.position.x;
		Key(KeyCode.D, true);
		Engine.Seconds(0.3f);
		Assert.StartsWith("hang_walk", Playing(p));
		Assert.Equal(1.25f, p.transform.position.y, 2);
		Assert.True(p.transform.position.x > x + 1);
		Key(KeyCode.D, false);
		Key(KeyCode.PageDown, false);
		Engine.Seconds(1);
		Assert.True(p.Grounded());
		Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error"));   // the Player's own field loop ran
	}

	// ---- glove and pickups ----

	// A pickup with the clips of its gear, as the level's refresh (Scene.UpdatePickups) leaves it.
	Pickup Gear(PickupThings what, Vector3 at)
	{
		var pickup = Box<Pickup>(what + "Pickup", at, Vector3.one, true);
		pickup.pickup = what;
		pickup.objectToDestroy = pickup.gameObject;
		pickup.UpdateExAnimClips();
		return Live(pickup);
	}

	[Fact]
	public void GlovePunchChargesWhatItHitsOnceTheGloveIsPickedUpAndNothingBefore()
	{
		var p = Spawn(0);
		var box = Magnet(new Vector3(1, 0.75f, 0), new Vector3(1.2f, 1.5f, 1), Charge.Neutral, 1);   // in the forward hand's reach
		Press(KeyCode.RightArrow, 0.5f);
		Assert.Equal(Charge.Neutral, box.charge);

		// With the glove's clips the punch sends its event, and the grab clip removes the pickup.
		var glove = Gear(PickupThings.Glove, new Vector3(0, 1, 0));
		Engine.Seconds(0.6f);
		Assert.True(p.haveGlove);
		Assert.False(glove);
		Press(KeyCode.RightArrow, 0.5f);
		Assert.Equal(Charge.Positive, box.charge);
		Press(KeyCode.LeftArrow, 0.5f);
		Assert.Equal(Charge.Negative, box.charge);
	}

	[Fact]
	public void GearPickupGivesTheGearSavesItAndShowsItsPopupUntilItsKeyIsPressed()
	{
		var p = Spawn(0);
		var boots = Gear(PickupThings.Blink, new Vector3(3, 1, 0));
		Assert.False(Saved().blink);
		Key(KeyCode.D, true);
		for (int i = 0; i < 300 && !p.haveBlink; i++) Engine.Frame();
		Key(KeyCode.D, false);
		Engine.Seconds(1);
		Assert.True(p.haveBlink);
		Assert.False(boots);
		Assert.Contains("_boots_", Playing(p));
		Assert.True(Saved().blink);
		var popup = UnityEngine.Object.FindObjectOfType<Popup>();
		Assert.True(Alpha(popup.blinkPopup) > 0.3f && Alpha(popup.blinkKeysPopup) > 0.3f);
		Engine.Seconds(4);
		Assert.True(Alpha(popup.blinkPopup) >= 1);        // stays until the blink key is pressed
		Press(KeyCode.UpArrow);
		Engine.Seconds(2.5f);
		Assert.True(Alpha(popup.blinkPopup) < 0.01f && Alpha(popup.blinkKeysPopup) < 0.01f);
		Assert.Equal(0, Alpha(popup.glovePopup));         // the others never showed
	}

	// ---- blink ----

	[Fact]
	public void BlinkGoesThroughAThinGratingButStopsShortOfASolidWall()
	{
		var p = Spawn(0, q => q.haveBlink = true);
		Live(Box<BoxCollider>("Grating", new Vector3(2, 2, 0), new Vector3(0.1f, 4, 10), false, 9));   // not on the blink's layers 0 and 12
		Live(Box<BoxCollider>("Rock", new Vector3(10, 3, 0), new Vector3(4, 6, 10)));                 // x 8..12
		Press(KeyCode.UpArrow);
		Engine.Seconds(0.3f);
		At(new Vector3(5.724f, 0.75f, 0), p);
		Press(KeyCode.UpArrow);                                                                          // within the 1 s cooldown
		At(new Vector3(5.724f, 0.75f, 0), p);
		Engine.Seconds(0.7f);
		Press(KeyCode.UpArrow);
		Engine.Seconds(0.3f);
		At(new Vector3(7.724f, 0.75f, 0), p);                                                            // 0.276 before the hit
	}

	// ---- staff ----

	DebrisBarrier Barrier(Vector3 at, Barrier which)
	{
		// Its own trigger (on layer 2, which the beam's rays pass) feels the beam's hand; the beam hits the staff collider.
		var b = Box<DebrisBarrier>("DebrisBarrier", at, new Vector3(1, 2, 10), true, 2);
		b.barrier = which;
		b.rumbleAnim = b.gameObject.AddComponent<Animation>();
		b.gameObject.AddComponent<AudioSourcePool>();
		b.staffCollider = new GameObject("StaffCollider", typeof(BoxCollider));
		b.backgroundPiece = new GameObject("Background", typeof(MeshRenderer));
		b.loopingHurtParticles = new GameObject("Dust").AddComponent<ParticleSystem>();
		b.debrisPieces = new[] { new GameObject("Piece").AddComponent<Rigidbody>() };
		b.debrisPieces[0].isKinematic = true;
		foreach (var part in new Component[] { b.staffCollider.transform, b.backgroundPiece.transform, b.loopingHurtParticles, b.debrisPieces[0] })
		{
			part.transform.parent = b.transform;
			part.transform.localPosition = Vector3.zero;
		}
		b.staffCollider.GetComponent<BoxCollider>().size = new Vector3(1, 2, 10);
		return Live(b);
	}

	[Fact]
	public void StaffBeamBreaksTheBarrierItIsAimedAtAndBouncesOffAMirror()
	{
		var p = Spawn(0, q => q.haveStaff = true);
		var near = Barrier(new Vector3(3, 1, 0), global::Barrier.Orb);
		var mirror = Box<Mirror>("Mirror", new Vector3(6, 1, 0), new Vector3(1, 2, 10));
		mirror.staffOriginPoint = new GameObject("StaffOrigin").transform;
		mirror.staffOriginPoint.parent = mirror.transform;
		mirror.staffOriginPoint.rotation = Quaternion.Euler(0, 0, -90);   // relays the beam upward
		Live(mirror);
		var high = Barrier(new Vector3(5.5f, 5, 0), global::Barrier.Father);

		Key(KeyCode.RightArrow, true);
		Engine.Seconds(1.5f);
		Assert.True(near.health <= 0);
		Assert.False(near.staffCollider.activeSelf);
		Assert.True(high.health > 0);
		Assert.Equal(global::Barrier.Orb, Saved().openBarriers);
		Engine.Seconds(1.5f);
		Assert.True(high.health <= 0);
		Assert.Equal(global::Barrier.Orb | global::Barrier.Father, Saved().openBarriers);
		Key(KeyCode.RightArrow, false);
		Engine.Seconds(0.5f);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<StaffBeam>());   // the beam and its relay end with the button
		At(new Vector3(0, 0.75f, 0), p);
	}

	// ---- death and respawn ----

	[Fact]
	public void DiesByALethalObjectOrAKillZoneAndComesBackAtTheLastCheckpointWithTheGearFromTheSave()
	{
		var second = Box<Checkpoint>("Checkpoint", new Vector3(8, 1, 0), new Vector3(2, 2, 10), true);
		second.target = GameConfig.config.player;
		level.checkpoints = level.checkpoints.Concat(new[] { second }).ToArray();
		Live(second);
		var spikes = Box<KillCollider>("Spikes", new Vector3(-3, 0.5f, 0), Vector3.one);
		spikes.triggingTypes.Add("Player");
		Live(spikes);
		var abyss = Box<KillZone>("Abyss", new Vector3(12, 1, 0), new Vector3(2, 2, 10), true);
		abyss.triggingTypes.Add("Player");
		Live(abyss);
		Gear(PickupThings.Glove, new Vector3(4, 1, 0));

		var p = Spawn(0);
		Assert.Equal(level.checkpoints[0], p.checkpoint);
		Key(KeyCode.A, true);
		for (int i = 0; i < 300 && !p.IsDying(); i++) Engine.Frame();
		Key(KeyCode.A, false);
		Assert.True(p.IsDying());
		Engine.Seconds(3);
		var again = Player.player;
		Assert.False(p);
		At(new Vector3(0, 0.75f, 0), again);
		Assert.False(again.haveGlove);

		Engine.Seconds(1);
		Key(KeyCode.D, true);                      // through the glove and the second checkpoint into the abyss
		for (int i = 0; i < 1500 && !again.IsDying(); i++) Engine.Frame();
		Key(KeyCode.D, false);
		Assert.True(again.IsDying() && again.haveGlove);
		Assert.Equal((1, 1, true), (Saved().sceneIndex, Saved().checkpointIndex, Saved().glove));
		Engine.Seconds(3);
		var last = Player.player;
		Assert.False(again);
		At(new Vector3(8, 0.75f, 0), last);
		Assert.True(last.haveGlove);
		Assert.False(last.IsDying());
	}
}
