/*
 * Builds pieces of a level by hand and runs them through the game's own classes: the tower map,
 * buttons, elevators, belts, weather, orbs, the speedrun timer, endings, trigger areas and the
 * thread engine. Objects are created inactive with Obj or Box, their fields are filled in, and
 * Live or SetActive wakes them, so their start-up code sees the finished setup. Time moves through
 * Engine.Seconds and Engine.Frames, and results are read back from scene objects, statics and the
 * save through Save(). The constructor resets every static that tests change and starts a new game
 * in slot 1, so saves write to a fresh slot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The world's MonoBehaviour families (map, mechanisms, weather, orbs, timer, endings, areas, threads), each
// built as a level scene would hold it and run through the game's own classes.
public class WorldTests
{
	public WorldTests()
	{
		Engine.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("world").FullName;
		Scene.allScenes.Clear();
		Player.player = null;
		EndFade.endFades.Clear();
		SpeedrunCounter.completed = false;
		// A new KeyBindings built from the standard set's values, so a test that changes bindings
		// works on its own copy.
		TeslagradInput.activeKeyBindings = new KeyBindings(TeslagradInput.standardKeyBindings.ToIntArray());
		// Opens slot 1, which SaveOrbFound, SetSceneDetected and Save() read and write.
		SavedGame.NewGame(1);
		HostScene.AddAssets();
	}

	// ---- what a level would hold ----

	// An inactive object (as a scene holds it before it comes alive); Live() wakes it once its fields are set.
	static GameObject Obj(string name, Vector3 at, Transform parent, params Type[] components)
	{
		var o = new GameObject(name);
		// Deactivated before any component is added, so the components' Awake waits until the
		// object is woken.
		o.SetActive(false);
		o.transform.parent = parent;
		o.transform.position = at;
		foreach (var t in components) o.AddComponent(t);
		return o;
	}
	static T Box<T>(string name, Vector3 at, Vector3 size, bool trigger, Transform parent = null) where T : Component
	{
		var o = Obj(name, at, parent, typeof(BoxCollider));
		var box = o.GetComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		// When T is BoxCollider, or already on the object, that component is returned; otherwise T
		// is added.
		return o.GetComponent<T>() ?? o.AddComponent<T>();
	}
	/// <summary>
	/// Wakes the objects in argument order. For example, Live(slave, master.transform) wakes the
	/// slave cog before its master.
	/// </summary>
	static void Live(params Component[] cs) { foreach (var c in cs) c.gameObject.SetActive(true); }

	// The Player prefab as the host builds it (GameConfig's player), standing on a floor.
	static Player MakePlayer(Vector3 at)
	{
		// The floor's centre is 1.25 below the Player and it is 1 unit thick, so its top is 0.75
		// below. For a Player at y 0 that is -0.75, and the feet rest on it.
		var floor = Obj("Floor", new Vector3(at.x, at.y - 1.25f, 0), null, typeof(BoxCollider));
		floor.transform.localScale = new Vector3(200, 1, 10);
		floor.SetActive(true);
		return (Player)UnityEngine.Object.Instantiate(GameConfig.config.player, at, Quaternion.identity);
	}

	/// <summary>
	/// A Move without a time runs 0.3 s, enough for a trigger to notice the new position.
	/// </summary>
	static void Move(Component c, Vector3 to, float seconds = 0.3f)
	{
		c.transform.position = to;
		Engine.Seconds(seconds);
	}

	static SavedGameState Save()
	{
		SavedGameState state = null;
		// Returns whatever the callback has set by the time Load returns. There is no waiting
		// loop, unlike the pool-thread reads elsewhere.
		SavedGame.Load(s => state = s);
		return state;
	}

	// ---- tower map ----

	[Fact]
	public void TowerMapOpensOnTabPausesAndShowsTheScenesSeenInTheSave()
	{
		var register = ScriptableObject.CreateInstance<SceneIndexRegister>();
		register.scenes = new[] { new SceneIndexEntry("101Start", "Start"), new SceneIndexEntry("102Tower", "Tower"), new SceneIndexEntry("103Roof", "Roof") };
		Resources.Add("Standard/SceneIndexRegister", register);
		// Only the first and third scenes are marked as seen, which gives the true, false, true
		// pattern checked below.
		SavedGame.SetSceneDetected("101Start", true);      // as Scene.TurnOn records each scene entered
		SavedGame.SetSceneDetected("103Roof", true);

		var cam = new GameObject("Main Camera", typeof(Camera), typeof(Blur), typeof(MicController));
		cam.tag = "MainCamera";
		var map = Engine.Prefab("Map", typeof(TeslaTowerMap));
		var pieces = new[] { "101Start", "102Tower", "103Roof" }.Select(n => Engine.Prefab(n)).ToArray();
		foreach (var p in pieces) { p.transform.parent = map.transform; p.SetActive(false); }
		map.GetComponent<TeslaTowerMap>().scenes = pieces;
		var loader = Obj("MenuPrefabLoader", Vector3.zero, null, typeof(MenuPrefabLoader)).GetComponent<MenuPrefabLoader>();
		loader.mapPrefab = map;
		loader.overviewScenes = new int[0];
		Live(loader);
		// Switches the loader to its in-game state, so Tab opens the map.
		loader.InGameActive();

		// Tab is held for two frames and then released, so the next press counts as a new one.
		Input.SetKey(KeyCode.Tab, true);
		Engine.Frames(2);
		Input.SetKey(KeyCode.Tab, false);
		var shown = UnityEngine.Object.FindObjectOfType<TeslaTowerMap>();
		Assert.True(loader.mapIsActive);
		Assert.Equal(0f, Time.timeScale);
		// The shown map sits at z -500, and the game is paused while it is open.
		Assert.Equal(-500f, shown.transform.position.z);
		Assert.Equal(new[] { true, false, true }, shown.scenes.Select(s => s.activeSelf));
		Assert.True(TeslaTowerMap.everShown);

		Engine.Frames(2);
		Input.SetKey(KeyCode.Tab, true);
		Engine.Frames(2);
		Assert.False(loader.mapIsActive);
		// The map object is destroyed on close, so the reference counts as false.
		Assert.False(shown);
		Assert.Equal(1f, Time.timeScale);
	}

	// ---- mechanisms and props ----

	[Fact]
	public void PushButtonHitReachesEveryListenerAndTheDoorOpens()
	{
		var lamp = Obj("Lamp", new Vector3(5, 0, 0), null);
		var door = Box<PBHardImpact>("Door", Vector3.zero, new Vector3(2, 1, 1), false);
		door.gameObject.AddComponent<Animation>();
		door.gameObject.AddComponent<AudioSourcePool>();
		door.gameObject.AddComponent<Door>();
		// Three listeners on the same button: PBActivator turns on the lamp, PBInvoke calls
		// Door.open by name, and PBAnimationActivator plays "Open".
		door.gameObject.AddComponent<PBActivator>().remoteTarget = lamp;
		var invoke = door.gameObject.AddComponent<PBInvoke>();
		invoke.targetScriptName = "Door";
		invoke.targetMethodName = "open";
		door.gameObject.AddComponent<PBAnimationActivator>().animationName = "Open";
		Live(door);
		// A free rigidbody 3 units above the button's top, which gravity drops onto the button.
		var crate = Box<Rigidbody>("Crate", new Vector3(0, 3, 0), Vector3.one, false);
		Live(crate);
		Engine.Seconds(0.3f);
		// 0.3 s is too short for the crate to land, so nothing has been triggered yet.
		Assert.False(door.animation.IsPlaying("Open"));

		Engine.Seconds(1f);                                // the crate falls on the button
		Assert.True(lamp.activeSelf);
		Assert.True(door.animation.IsPlaying("Open"));
	}

	[Fact]
	public void SpringButtonStruckByItsKeyLocksOpensItsBarrierAndTheSaveKeepsItOpen()
	{
		// Builds the button with its Key and Limit children woken before the parent. It is used
		// twice: before and after the simulated reload.
		Func<GameObject[], SpringButton> build = barriers =>
		{
			var o = Obj("SpringButton", Vector3.zero, null, typeof(Animation), typeof(AudioSourcePool));
			var button = o.AddComponent<SpringButton>();
			button.locking = button.useSaving = true;
			button.saveKey = Barrier.Father;
			o.AddComponent<PBDeactivateArray>().targets = barriers;
			var key = Box<SpringButtonKey>("Key", new Vector3(0, 0, 0), Vector3.one, false, o.transform);
			key.gameObject.AddComponent<Rigidbody>().useGravity = false;
			// The key locks at y 2, below the Limit at y 3 that it is shot against.
			key.trigPosition = new Vector3(0, 2, 0);
			Box<SpringButtonLimit>("Limit", new Vector3(0, 3, 0), Vector3.one, false, o.transform).mode = SpringButtonLimitMode.Trig;
			foreach (Transform c in o.transform) c.gameObject.SetActive(true);
			o.SetActive(true);
			return button;
		};
		var barrier = Obj("Barrier", new Vector3(3, 0, 0), null, typeof(DeactivateIfBarrierOpen));
		barrier.GetComponent<DeactivateIfBarrierOpen>().barrier = Barrier.Father;
		barrier.SetActive(true);
		var spring = build(new[] { barrier });
		Engine.Seconds(0.3f);
		Assert.True(barrier.activeSelf);

		var key = spring.key;
		// 4 units a second upward, with gravity off, so the key travels until the limit stops it.
		key.rigidbody.velocity = new Vector3(0, 4, 0);     // shot up against the limit
		Engine.Seconds(1f);
		Assert.False(barrier.activeSelf);
		Assert.True(key.rigidbody.isKinematic);            // locked at the pushed position
		Assert.Equal(new Vector3(0, 2, 0), key.transform.localPosition);
		// Masks the save's barrier flags to the Father bit. Father is stored as open.
		Assert.Equal(Barrier.Father, Save().openBarriers & Barrier.Father);

		// The scene reloaded: the barrier stays away and the button starts locked.
		Engine.Reset();
		var again = Obj("Barrier", new Vector3(3, 0, 0), null, typeof(DeactivateIfBarrierOpen));
		again.GetComponent<DeactivateIfBarrierOpen>().barrier = Barrier.Father;
		again.SetActive(true);
		// No targets this time, so only the saved state can remove the barrier and lock the key.
		var reloaded = build(new GameObject[0]);
		Engine.Seconds(0.3f);
		// Up to 200 frames with a 5 ms sleep each, stopping as soon as the barrier has gone.
		for (int i = 0; i < 200 && again.activeSelf; i++) { Engine.Frame(); System.Threading.Thread.Sleep(5); }   // the save is read on a pool thread
		Assert.False(again.activeSelf);
		Assert.Equal(new Vector3(0, 2, 0), reloaded.key.transform.localPosition);
	}

	[Fact]
	public void ElevatorCarriesItsKartsRoundTheTrackAndCogsTurnTheirSlaves()
	{
		var kart = Box<Rigidbody>("Kart", Vector3.zero, Vector3.one, false);
		kart.isKinematic = true;
		Live(kart);
		var lift = Obj("Elevator", Vector3.zero, null);
		// Scaled 2 by 4, so the right side of the track runs at x 1 and its foot is at y -2.
		lift.transform.localScale = new Vector3(2, 4, 1);
		var elevator = lift.AddComponent<Elevator>();
		elevator.karts = new[] { kart };
		lift.SetActive(true);
		Engine.Seconds(0.1f);
		var from = kart.position;                          // near the foot of the right side, (1, -2)
		Engine.Seconds(1f);                                // 1.5 units a second up that side
		Assert.Equal(1f, kart.position.x, 3);
		Assert.InRange(from.y, -2f, -1.7f);
		// At 1.5 units a second for 1 s the kart rises 1.5, checked to 1 decimal place.
		Assert.Equal(1.5f, kart.position.y - from.y, 1);

		var slave = Obj("Slave", new Vector3(2, 0, 0), null, typeof(AudioSourcePool), typeof(Cog)).GetComponent<Cog>();
		var master = Obj("Master", Vector3.zero, null, typeof(AudioSourcePool), typeof(Cog), typeof(Rigidbody));
		master.GetComponent<Cog>().slaves = new[] { slave };
		var wheel = master.GetComponent<Rigidbody>();
		wheel.useGravity = false;
		wheel.angularDrag = 0;
		Live(slave, master.transform);
		// π/2 radians a second is 90 degrees a second, so after 1 s the master has turned about
		// 90°.
		wheel.angularVelocity = new Vector3(0, 0, Mathf.PI / 2);   // a quarter turn a second
		Engine.Seconds(1f);
		float turned = master.transform.eulerAngles.z;
		Assert.InRange(turned, 85f, 95f);
		// 360 minus the master's angle: the slave turns by the same amount the other way.
		Assert.Equal(360f - turned, slave.transform.eulerAngles.z, 1);   // same teeth, the other way
	}

	[Fact]
	public void ARunningBeltCarriesThePlayerStandingOnIt()
	{
		var belt = Obj("Belt", new Vector3(0, -0.5f, 0), null).AddComponent<Autowalk>();
		// 60 wide and 1 thick at y -0.5, so its top is at y 0 and the Player's feet rest there at
		// y 0.75.
		belt.transform.localScale = new Vector3(60, 1, 1);
		// Creates the belt's pieces before the object wakes.
		belt.EnsureBeltPieces();                           // the kinematic pieces, as the scene holds them
		Live(belt);
		var p = (Player)UnityEngine.Object.Instantiate(GameConfig.config.player, new Vector3(0, 0.75f, 0), Quaternion.identity);
		Engine.Seconds(1f);                                // standing idle
		// The Player was not moved by the test, so any x past 0.5 comes from the belt.
		Assert.True(p.transform.position.x > 0.5f, "at " + p.transform.position);
		Assert.Equal(0.75f, p.transform.position.y, 1);
	}

	// ---- weather and lighting ----

	[Fact]
	public void RainShowsInsideItsAreaOnlyAndLightningFlashesThenFades()
	{
		var area = Box<RainyArea>("Rain", Vector3.zero, new Vector3(10, 10, 10), true);
		var audible = Box<RainyArea>("Drizzle", new Vector3(30, 0, 0), new Vector3(10, 10, 10), true);
		// Audible mode: the rain is only heard, so a drop entering this area stays hidden.
		audible.mode = RainyAreaMode.Audible;
		Live(area, audible);
		var drops = Box<RainyAnimation>("Drops", new Vector3(-20, 0, 0), Vector3.one, true);
		drops.gameObject.AddComponent<exSprite>().enabled = false;
		// A kinematic rigidbody lets the drops' trigger register as it is moved by hand.
		drops.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		Live(drops);
		var sprite = drops.GetComponent<exSprite>();
		Move(drops, Vector3.zero);
		Assert.True(sprite.enabled);
		Move(drops, new Vector3(-20, 0, 0));
		Assert.False(sprite.enabled);
		Move(drops, new Vector3(30, 0, 0));                // rain that is only heard shows nothing
		Assert.False(sprite.enabled);

		Func<string, Lightning> bolt = name =>
		{
			var b = Engine.Prefab(name, typeof(MeshRenderer), typeof(Lightning));
			// A child tip 1 unit below the bolt's origin, assigned as the bolt's startPointMiddle.
			var tip = Engine.Prefab("StartPointMiddle");
			tip.transform.parent = b.transform;
			tip.transform.localPosition = new Vector3(0, -1, 0);
			b.GetComponent<Lightning>().startPointMiddle = tip.transform;
			return b.GetComponent<Lightning>();
		};
		var sky = Obj("Sky", new Vector3(0, 20, 0), null, typeof(LightningManager));
		var manager = sky.GetComponent<LightningManager>();
		manager.regularLightning = new[] { bolt("Bolt") };
		manager.forkedLightning = new[] { bolt("Fork") };
		// Equal minimum and maximum give a fixed 2 s gap between flashes, so the timings below are
		// exact.
		manager.minTimeBetweenLightning = manager.maxTimeBetweenLightning = 2;
		var city = Obj("City", new Vector3(0, 30, 0), null, typeof(Animation), typeof(CityLightning));
		sky.SetActive(true);
		city.SetActive(true);
		Engine.Seconds(1.5f);
		// At 1.5 s no bolt has been made yet, but the city's animation is already running.
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<Lightning>());
		Assert.True(city.animation.IsPlaying("lightning"));             // the city's flash, a second after it starts
		Engine.Seconds(0.7f);                              // the flash: a branching bolt from the sky
		var flash = UnityEngine.Object.FindObjectsOfType<Lightning>();
		// A branching flash makes at least maxNumberOfBlocks pieces. Every piece has an alpha
		// below 1 while it fades.
		Assert.InRange(flash.Length, manager.maxNumberOfBlocks, 100);
		Assert.True(flash.All(l => l.GetComponent<Renderer>().material.color.a < 1f));   // fading
		Engine.Seconds(0.4f);
		// 0.4 s later every piece has faded and been removed.
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<Lightning>());
		Engine.Seconds(2f);                                // and the next one
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Lightning>());
	}

	// ---- orbs and the speedrun timer ----

	static T Popup<T>(string path, params string[] elements) where T : Component
	{
		// Each element name is also the name of a public field of T. Reflection sets that field to
		// the element's PopupElement, and the prefab is registered in Resources under path.
		var p = Engine.Prefab(typeof(T).Name, typeof(T));
		foreach (var e in elements)
		{
			var el = Engine.Prefab(e, typeof(MeshRenderer), typeof(PopupElement));
			el.transform.parent = p.transform;
			typeof(T).GetField(e).SetValue(p.GetComponent<T>(), el.GetComponent<PopupElement>());
		}
		Resources.Add(path, p);
		return p.GetComponent<T>();
	}

	static OrbController OrbCard(Orb orb, Vector3 at)
	{
		var card = Box<OrbController>("Orb", at, Vector3.one, true);
		card.orb = orb;
		card.gameObject.AddComponent<AudioSourcePool>();
		return card;
	}

	[Fact]
	public void OrbPickedUpIsCountedSavedAndTurnsTheChartWheel()
	{
		Popup<OrbPopup>("Prefabs/OrbPopup", "element");
		Popup<Popup>("Prefabs/Popup", "mapPopup", "mapKeysPopup");
		TeslaTowerMap.everShown = false;
		var lamp = Obj("Lamp", Vector3.zero, null);
		var card = OrbCard(Orb.TeslaChild, new Vector3(3, 0, 0));
		card.gameObject.AddComponent<PBActivator>().remoteTarget = lamp;
		Live(card);
		// The Player starts at x -3, outside the card's 1-unit trigger, and is then moved onto it.
		var player = MakePlayer(new Vector3(-3, 0, 0));
		Engine.Seconds(0.3f);

		Move(player, new Vector3(3, 0, 0));
		Assert.True(Save().orbsFound[(int)Orb.TeslaChild]);
		Assert.True(lamp.activeSelf);                      // the card's own button
		Assert.NotNull(GameObject.Find("[OrbPopup]"));
		// The extra popup appears together with the orb popup. Per the comment on this line, that
		// is while few orbs are found.
		Assert.NotNull(GameObject.Find("[Popup]"));        // with the map hint while few are found
		var counter = Obj("Counter", Vector3.zero, null, typeof(TextMesh), typeof(SecretCounter));
		counter.SetActive(true);
		Assert.StartsWith("SECRETS:", counter.GetComponent<TextMesh>().text);
		// One orb found so far, out of the 9 the counter shows.
		Assert.EndsWith(" 1/9", counter.GetComponent<TextMesh>().text);
		// A second card for the same orb does not stay in the scene once it wakes.
		Live(OrbCard(Orb.TeslaChild, new Vector3(10, 0, 0)));   // found already: it never shows again
		Engine.Frame();
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<OrbController>(), c => c.transform.position.x == 10);

		// The chart wheel lights a dial per orb found and opens its door only with all fifteen.
		Func<OrbChartWheel> wheel = () =>
		{
			var door = Obj("OrbDoor", Vector3.zero, null, typeof(Animation), typeof(PBAnimationActivator));
			door.GetComponent<PBAnimationActivator>().animationName = "Open";
			var o = Obj("ChartWheel", Vector3.zero, null, typeof(AudioSourcePool), typeof(OrbChartWheel));
			var w = o.GetComponent<OrbChartWheel>();
			// Fifteen dials, one Animation each, woken before the wheel itself.
			w.representations = Enumerable.Range(0, 15).Select(i => Obj("Dial" + i, Vector3.zero, o.transform, typeof(Animation)).GetComponent<Animation>()).ToArray();
			foreach (var d in w.representations) d.gameObject.SetActive(true);
			w.successTarget = door;
			w.activatorTarget = Obj("Console", Vector3.zero, null);
			Live(door.transform, w);
			return w;
		};
		var chart = wheel();
		Engine.Frame();
		chart.OnPushButton();
		Engine.Frame();
		// Only one orb is saved, so only the first dial lights.
		Assert.True(chart.representations[0].isPlaying);
		Assert.False(chart.representations[1].isPlaying);
		Engine.Seconds(3f);
		// With fewer than all fifteen orbs, the door's "Open" never starts, even after 3 s.
		Assert.False(chart.successTarget.animation.IsPlaying("Open"));

		// Saves every Orb value below 15, then builds a new wheel that reads the full count.
		foreach (Orb o in Enum.GetValues(typeof(Orb))) if ((int)o < 15) SavedGame.SaveOrbFound(o);
		chart = wheel();
		Engine.Frame();
		chart.OnPushButton();
		Engine.Seconds(0.5f);
		Assert.All(chart.representations, d => Assert.True(d.isPlaying));
		Assert.False(chart.successTarget.animation.IsPlaying("Open"));
		// At 0.5 s every dial is lit but the door is still shut. By 1.7 s the count has finished
		// and the door opens.
		Engine.Seconds(1.2f);                              // the count is through: the door opens
		Assert.True(chart.successTarget.animation.IsPlaying("Open"));
	}

	[Fact]
	public void SpeedrunTimerRunsFromItsStarterStopsAtItsStopperAndSignsTheResult()
	{
		var start = Box<PBCollisionTrigger>("Start", new Vector3(3, 0, 0), Vector3.one, true);
		start.gameObject.AddComponent<SpeedrunStarter>();
		var stop = Box<SpeedrunStopper>("Stop", new Vector3(10, 0, 0), Vector3.one, true);
		Live(start, stop);
		SavedGame.SaveOrbFound(Orb.TowerRuin);
		var player = MakePlayer(new Vector3(0, 0, 0));
		Engine.Seconds(0.3f);

		// Stepping onto the starter at x 3 starts the timer, and the 3.5 s wait lets it run.
		Move(player, new Vector3(3, 0, 0), 3.5f);
		Assert.False(SpeedrunCounter.IsCompleted());
		Move(player, new Vector3(10, 0, 0));
		Assert.True(SpeedrunCounter.IsCompleted());
		// The result is in whole seconds: the run of about 3 s gives 3 and the string "00:00:03".
		Assert.Equal(3, SpeedrunCounter.result);
		Assert.Equal("00:00:03", SpeedrunCounter.TimeString());
		// The signature is exactly 32 upper-case hex characters.
		Assert.Matches("^[0-9A-F]{32}$", SpeedrunCounter.Signature());
		var first = SpeedrunCounter.Signature();
		Engine.Seconds(2f);
		// The timer has stopped: 2 s more leave the result at 3.
		Assert.Equal(3, SpeedrunCounter.result);           // stopped

		var counter = Obj("Counter", Vector3.zero, null, typeof(TextMesh), typeof(SecretCounter));
		counter.SetActive(true);
		var text = counter.GetComponent<TextMesh>().text;
		Assert.Contains("1/9", text);
		Assert.Contains("00:00:03", text);
		// The counter's text holds the orb count and the time, and ends with the signature taken
		// above.
		Assert.EndsWith(first, text);

		SpeedrunCounter.StartSpeedrun();                   // another orb, another time: another signature
		SavedGame.SaveOrbFound(Orb.TowerTower);
		Engine.Seconds(1.5f);
		SpeedrunCounter.CancelSpeedrun();
		SpeedrunCounter.EndSpeedrun();
		Assert.False(SpeedrunCounter.IsCompleted());
		// A run with another orb and another time gives a different signature, and cancelling
		// leaves the run not completed.
		Assert.NotEqual(first, SpeedrunCounter.Signature());
	}

	// ---- endings ----

	static void AllOrbs() { foreach (Orb o in Enum.GetValues(typeof(Orb))) SavedGame.SaveOrbFound(o); }

	static Camera GameCamera()
	{
		var cam = new GameObject("Main Camera", typeof(Camera), typeof(Animation), typeof(Blur), typeof(CameraController));
		cam.tag = "MainCamera";
		return cam.GetComponent<Camera>();
	}

	// Names of the player's sprite animations as they start (without the gear suffix, "_none" here).
	static List<string> Watch(Player player, float seconds)
	{
		// Records each animation only when it differs from the last one recorded, so a clip held
		// over many frames appears once.
		var seen = new List<string>();
		var anim = player.GetComponentInChildren<AnimationHandler>().GetComponent<exSpriteAnimation>();
		// Steps one frameDelta per frame until the given seconds have passed.
		for (float t = 0; t < seconds; t += Engine.frameDelta)
		{
			Engine.Frame();
			var now = anim.GetCurrentAnimation();
			var name = now == null ? null : now.name.Replace("_none", "");
			if (name != null && (seen.Count == 0 || seen[seen.Count - 1] != name)) seen.Add(name);
		}
		return seen;
	}

	[Fact]
	public void CrownEndingWithEveryOrbPutsTheCrownOnAndEndsInTheVictoryTeleport()
	{
		AllOrbs();
		new GameObject("MenuPrefabLoader", typeof(MenuPrefabLoader));
		var crown = Engine.Prefab("WearableCrown");
		// A 4-unit-tall trigger at x 3. The Player is placed inside it directly instead of walking
		// there.
		var starter = Box<EndSequenceStarter>("EndSequence", new Vector3(3, 0, 0), new Vector3(1, 4, 1), true);
		Live(starter);
		var player = MakePlayer(new Vector3(0, 0, 0));
		player.wearableCrown = crown;
		Engine.Seconds(0.5f);

		player.transform.position = new Vector3(3, 0, 0);
		var seen = Watch(player, 7f);
		// The menu is blocked while the ending plays.
		Assert.True(MenuPrefabLoader.loader.menuBlocked);
		var ending = new[] { "watch_crown", "watch_crown_idle", "wear_crown", "crown_fist", "crown_teleport" };
		// Keeps only the ending's clips. Distinct keeps first sightings in order, so the five
		// clips must start in this order.
		Assert.Equal(ending, seen.Where(ending.Contains).Distinct());
		Assert.Contains(player.transform.Cast<Transform>(), t => t.name == "WearableCrown(Clone)");
		// With every orb found, the toss clip never plays.
		Assert.DoesNotContain("crown_toss", seen);
	}

	[Fact]
	public void OrdinaryEndingRollsTheCreditsWhereAnyKeyCompletesTheGameAndGoesToTheMenu()
	{
		var loaded = new List<string>();
		// Replaces level loading with a recorder. Loading the credits creates an EndGame object,
		// as the credits level would hold.
		Application.levelLoader = (name, additive) =>
		{
			loaded.Add(name);
			if (name == "999EndCredits") new GameObject("Credits", typeof(EndGame));
		};
		GameCamera();
		var fade = Obj("EndFade", Vector3.zero, null, typeof(MeshRenderer), typeof(Fade), typeof(EndFade));
		fade.GetComponent<EndFade>().fade = fade.GetComponent<Fade>();
		var stopper = Obj("AmbienceStopper", Vector3.zero, null, typeof(AmbienceTrigger));
		var king = Obj("EndKing", Vector3.zero, null, typeof(EndKing));
		king.GetComponent<EndKing>().ambienceStopper = stopper.GetComponent<AmbienceTrigger>();
		Live(fade.transform, stopper.transform, king.transform);

		// 8 s in, the fade has begun but no level has loaded yet.
		Engine.Seconds(8f);
		Assert.True(fade.GetComponent<Renderer>().material.color.a > 0);   // the end fades in
		Assert.Empty(loaded);
		Engine.Seconds(9f);
		// By 17 s the credits level has loaded.
		Assert.Equal(new[] { "999EndCredits" }, loaded);
		Engine.Seconds(1f);
		// The credits alone don't complete the game; a key press does.
		Assert.False(Save().gameComplete);
		Input.SetKey(KeyCode.Space, true);
		Engine.Frames(2);
		Assert.True(Save().gameComplete);
		// The key press saves the completion and loads the menu scene.
		Assert.Equal(new[] { "999EndCredits", "100 Menu Cutscene" }, loaded);
	}

	[Fact]
	public void SpecialEndingWithEveryOrbBringsThePlayerToTheMoatAndHandsBackControl()
	{
		AllOrbs();
		var loaded = new List<string>();
		Application.levelLoader = (name, additive) =>
		{
			loaded.Add(name);
			var root = Obj(name, new Vector3(50, 0, 0), null, typeof(Scene));
			// Two checkpoints 10 apart, at x 50 and 60, each 4 tall with its centre at y 1.25,
			// placed in a scene root at x 50.
			var cps = new[] { 0, 1 }.Select(i => Box<Checkpoint>("Checkpoint" + i, new Vector3(50 + 10 * i, 1.25f, 0), new Vector3(2, 4, 1), true, root.transform)).ToArray();
			foreach (var cp in cps) { cp.target = GameConfig.config.player; cp.gameObject.SetActive(true); }
			root.GetComponent<Scene>().checkpoints = cps;
			root.SetActive(true);
		};
		GameCamera();
		// The menu starts blocked, so the last assert shows that the ending unblocks it.
		new GameObject("MenuPrefabLoader", typeof(MenuPrefabLoader)).GetComponent<MenuPrefabLoader>().menuBlocked = true;
		var player = MakePlayer(new Vector3(0, 0, 0));
		var king = new GameObject("EndKing", typeof(EndKing));
		// 3 s pass with nothing loaded. Per the comment, that is the wait and the fade-out.
		Engine.Seconds(3f);                                // a second's wait, then the screen fades out
		Assert.Empty(loaded);
		Assert.True(king);
		Engine.Seconds(1f);
		Assert.Equal(new[] { "708Moat" }, loaded);
		Assert.False(king);                                // the ending ran to its end
		// The Player is at the second checkpoint's x of 60 with feet at y 0.
		Assert.Equal(60f, player.transform.position.x, 1);   // at the moat's second checkpoint, feet on its floor
		Assert.Equal(0f, player.transform.position.y, 1);
		// A negative x scale mirrors the Player, so it faces the other way.
		Assert.True(player.transform.localScale.x < 0);    // turned round
		Assert.False(MenuPrefabLoader.loader.menuBlocked);
	}

	[Fact]
	public void DemoEndsAtItsDemoEndScreensAndReturnsToTheMenu()
	{
		var loaded = new List<string>();
		EndDemo end = null;
		Application.levelLoader = (name, additive) =>
		{
			loaded.Add(name);
			if (name != "EndDemo") return;
			var o = new GameObject("EndDemo");
			end = o.AddComponent<EndDemo>();
			// Each slide is a child with a Fade and a renderer, all under the EndDemo object.
			Func<string, Fade> fade = n => Obj(n, Vector3.zero, o.transform, typeof(MeshRenderer), typeof(Fade)).GetComponent<Fade>();
			end.text1 = fade("Text1"); end.text2 = fade("Text2"); end.text3 = fade("Text3"); end.text4 = fade("Text4");
			end.image = fade("Image"); end.Movie = fade("Movie");
			end.sceneLight = Obj("Light", Vector3.zero, o.transform);
			// The Light child starts inactive, so its later activation is the screen's doing.
			foreach (Transform c in o.transform) c.gameObject.SetActive(c.name != "Light");
		};
		var trigger = Box<DemoStartTrigger>("DemoEnd", new Vector3(3, 0, 0), Vector3.one, true);
		Live(trigger);
		var player = MakePlayer(new Vector3(0, 0, 0));
		Engine.Seconds(0.3f);
		Move(player, new Vector3(3, 0, 0));
		Assert.Equal(new[] { "EndDemo" }, loaded);
		// Loading the demo end removed the Player along with its level.
		Assert.False(player);                              // the level is gone
		Assert.True(end.sceneLight.activeSelf);
		Engine.Seconds(3f);
		Assert.True(end.text1.renderer.material.color.a > 0);
		// 38 s after the load, still only one level has loaded: the screen waits for a key.
		Engine.Seconds(35f);                               // the slides are through; it waits for a key
		Assert.Single(loaded);
		Input.SetKey(KeyCode.Escape, true);
		// Escape returns to the menu scene within half a second.
		Engine.Seconds(0.5f);
		Assert.Equal(new[] { "EndDemo", "100 Menu Cutscene" }, loaded);
	}

	// ---- cutscene, theater and watch areas ----

	[Fact]
	public void CutsceneTheaterAndWatchAreasPlayWhenThePlayerEnters()
	{
		var cam = GameCamera();
		var level = new GameObject("Level").transform;
		var curtain = Obj("Curtain", Vector3.zero, level, typeof(Animation)).GetComponent<Animation>();
		// An AnimationArea at x 10 whose target, the curtain, plays forward on entry.
		var cutscene = Box<AnimationArea>("Cutscene", new Vector3(10, 0, 0), new Vector3(4, 4, 4), true, level);
		cutscene.targets = new[] { curtain };
		cutscene.listeners = new GameObject[0];
		var stage = Obj("Stage", Vector3.zero, level, typeof(Animation)).GetComponent<Animation>();
		var theater = Box<TheaterArea>("Theater", new Vector3(20, 0, 0), new Vector3(4, 4, 4), true, level);
		var show = theater.gameObject.AddComponent<PBAnimationActivator>();
		show.customAnimationTarget = stage;
		show.animationName = "Show";
		theater.mainAnimation = stage;
		theater.listeners = new List<TheaterAreaListener> { new TheaterAreaListener(show, 0) };
		theater.soundFXPool = theater.gameObject.AddComponent<AudioSourcePool>();
		theater.targetPosition = new Vector3(20, 5, 0);
		var watch = Box<WatchArea>("Watch", new Vector3(30, 0, 0), new Vector3(4, 4, 4), true, level);
		watch.targetPosition = new Vector3(30, 8, 0);
		Live(curtain, cutscene, stage, theater, watch);
		var player = MakePlayer(new Vector3(0, 0, 0));
		Engine.Seconds(0.5f);

		Move(player, new Vector3(10, 0, 0));               // the cutscene plays forward, and back when left
		Assert.True(curtain.isPlaying);
		Assert.Equal(1f, curtain["Default"].speed);
		Move(player, new Vector3(0, 0, 0));
		// Leaving the area plays the curtain backward at speed -1.
		Assert.Equal(-1f, curtain["Default"].speed);

		Move(player, new Vector3(20, 0, 0));               // the theater plays its show at once
		// The theater's show starts as soon as the Player enters.
		Assert.True(stage.IsPlaying("Show"));
		// A 2 s stay outside lets the theater finish before the watch area is tested.
		Move(player, new Vector3(0, 0, 0), 2f);

		// The position is set without Move, so Watch runs the frames itself and sees the "watch"
		// clip start.
		player.transform.position = new Vector3(30, 0, 0);   // standing still in a watch area: the player watches
		var seen = Watch(player, 1.5f);
		Assert.Contains("watch", seen);
		// The camera moves towards the watch area's target position.
		Assert.Equal(watch.targetPosition, CameraController.controller.transitionTargetPosition);
		Assert.Same(cam, CameraController.controller.camera);
	}

	// ---- threads ----

	class Worker : IThreadWorker
	{
		public int updates, done;
		public int updateThread;
		/// <summary>
		/// Stores the id of the thread that ran the update, so the test can compare it with the
		/// main thread.
		/// </summary>
		public void ThreadUpdate() { updates++; updateThread = Environment.CurrentManagedThreadId; }
		public void ThreadDone() { done++; }
	}

	[Fact]
	public void ThreadEngineRunsItsWorkersOffTheMainThreadAndReportsBackInAFrame()
	{
		var a = new Worker();
		var b = new Worker();
		// The request buffer is raised by one, and a second request finds no room.
		ThreadEngine.IncreaseRequestBuffer(1);
		ThreadEngine.RequestUpdate(a);
		ThreadEngine.RequestUpdate(b);                      // beyond the buffer: dropped
		// Up to 200 frames with a 5 ms sleep each, until the worker reports done back on a frame.
		for (int i = 0; i < 200 && a.done == 0; i++) { Engine.Frame(); System.Threading.Thread.Sleep(5); }
		Assert.Equal(1, a.updates);
		Assert.Equal(1, a.done);
		Assert.NotEqual(Environment.CurrentManagedThreadId, a.updateThread);
		Assert.Equal(0, b.updates);
		// Undoes the increase, so the static buffer size is back where it was for later tests.
		ThreadEngine.DecreaseRequestBuffer(1);
	}
}
