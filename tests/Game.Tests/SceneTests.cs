/*
 * Builds level content from plain GameObjects and then runs the engine with Engine.Frames or
 * Engine.Seconds before checking what the game did. Box and Child keep each object inactive until
 * its colliders and fields are set. Waking an object is what runs its component start-up, so
 * objects are built in that order. Level, MakePlayer and Magnet compose these into scenes, a
 * player standing on a floor and charged bodies. The constructor clears the static scene lists and
 * the player reference because they outlive each test instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Scenes, trigger areas, magnetism, spawner pools and the camera rail, through the game's own calls.
public class SceneTests
{
	public SceneTests()
	{
		// Scene lists, the preordered scene name and Player.player are statics, so they are
		// cleared here. Otherwise scenes or a player from an earlier test would still be counted.
		Engine.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("scenes").FullName;
		Scene.allScenes.Clear();
		Scene.scenesMarkedForDeletion.Clear();
		Scene.preorderedScene = string.Empty;
		Player.player = null;
	}

	// ---- what a level would hold ----

	static T Box<T>(string name, Vector3 at, Vector3 size, bool trigger, Transform parent = null) where T : Component
	{
		var o = new GameObject(name);
		// The object stays inactive so that the collider size and trigger flag are set before any
		// component wakes. The caller decides when to activate it.
		o.SetActive(false);
		o.transform.parent = parent;
		o.transform.position = at;
		var box = o.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return o.AddComponent<T>();
	}

	// A level root named after the scene, with its SceneArea; the engine's scene file holds the refreshed lists.
	static Scene Level(string name, params string[] neighbours)
	{
		// The root is named after the scene, so GameObject.Find("/" + name) finds it at the top of
		// the hierarchy.
		var root = new GameObject(name);
		root.SetActive(false);
		var scene = root.AddComponent<Scene>();
		scene.neighbouringScenes.AddRange(neighbours);
		// The child is marked active, but it only wakes once the still inactive root is activated.
		// Its trigger cube covers ±5 around the origin.
		Box<SceneArea>("SceneArea", Vector3.zero, new Vector3(10, 10, 10), true, root.transform).gameObject.SetActive(true);
		return scene;
	}

	// The player prefab's parts that Player.Awake looks up, standing on a floor.
	static Player MakePlayer(Vector3 at)
	{
		var floor = new GameObject("Floor", typeof(BoxCollider)).transform;
		floor.localScale = new Vector3(200, 1, 10);
		// The floor's top is at.y - 1.25 + 0.5 = at.y - 0.75. The player's box is 1.5 high, so its
		// bottom is also at.y - 0.75, and it stands exactly on the floor.
		floor.position = new Vector3(0, at.y - 1.25f, 0);
		var p = Box<Rigidbody>("Player", at, new Vector3(0.5f, 1.5f, 1), false);
		p.useGravity = false;
		var o = p.gameObject;
		// These components and the child parts below are added while the object is inactive, so
		// all of them exist before anything wakes.
		foreach (var t in new[] { typeof(Attractor), typeof(AudioSourcePool), typeof(ChargeSoundEmitter), typeof(ContactAwareBody), typeof(PlayerInputController), typeof(MagneticBuffer) })
			o.AddComponent(t);
		Child(o, "AnimationHandler", typeof(AnimationHandler), typeof(exSprite), typeof(exSpriteAnimation));
		Child(o, "Zap", typeof(Zap), typeof(exSprite), typeof(exSpriteAnimation));
		Child(o, "Glove", typeof(Glove), typeof(exSprite), typeof(exSpriteAnimation));
		Child(o, "SuitRim", typeof(SuitRim), typeof(exSprite), typeof(exSpriteAnimation));
		Child(o, "UpHand", typeof(UpHand));
		Child(o, "ForwardHand", typeof(ForwardHand));
		Child(o, "DownHand", typeof(DownHand));
		Child(o, "GrabHand", typeof(GrabHand));
		// Player is added last and the object is woken right after, so its Awake finds every part
		// in place.
		var player = o.AddComponent<Player>();
		o.SetActive(true);
		return player;
	}

	static void Child(GameObject parent, string name, params Type[] components)
	{
		var c = new GameObject(name);
		c.SetActive(false);
		// The parent is still inactive at this point, so activating the child only marks it. It
		// wakes together with the player object.
		c.transform.parent = parent.transform;
		c.transform.localPosition = Vector3.zero;
		foreach (var t in components) c.AddComponent(t);
		c.SetActive(true);
	}

	static void Move(Component c, Vector3 to)
	{
		c.transform.position = to;
		// The position is jumped directly, and 0.3 s of simulated time lets trigger enter and exit
		// events fire.
		Engine.Seconds(0.3f);
	}

	// ---- scenes ----

	[Fact]
	public void SceneTurnsOnWhenThePlayerEntersSendsSceneMessagesAndLoadsItsNeighbours()
	{
		var loaded = new List<string>();
		// The loader stub records each requested scene name and builds an active level for it with
		// no neighbours.
		Application.levelLoader = (name, additive) => { loaded.Add(name); Level(name).gameObject.SetActive(true); };
		new GameObject("MenuPrefabLoader", typeof(MenuPrefabLoader));

		var scene = Level("101Start", "102Tower");
		var target = new GameObject("Lamp", typeof(Tag)).GetComponent<Tag>();
		var toggle = new GameObject("Toggle").AddComponent<SceneComponentToggle>();
		toggle.target = target;
		toggle.transform.parent = scene.transform;
		// Registering the toggle in sceneBehaviours is what routes the scene's init, enter and
		// exit messages to it.
		scene.sceneBehaviours.Add(toggle);
		scene.gameObject.SetActive(true);
		Engine.Frames(2);
		Assert.False(target.enabled);                      // OnSceneInit
		Assert.Contains(scene, Scene.allScenes);

		// (1, 1, 0) lies inside the SceneArea's ±5 cube.
		var player = MakePlayer(new Vector3(1, 1, 0));
		Engine.Seconds(0.5f);
		Assert.True(scene.turnedOn);
		Assert.True(target.enabled);                       // OnSceneEnter
		// Only the neighbour of the scene the player entered is requested.
		Assert.Equal(new[] { "102Tower" }, loaded);
		var tower = GameObject.Find("/102Tower");
		Assert.NotNull(tower);
		Assert.Contains(tower.GetComponent<Scene>(), Scene.allScenes);

		Move(player, new Vector3(40, 0, 0));               // the last player leaves: the scene turns off
		Engine.Seconds(0.5f);
		Assert.False(scene.turnedOn);
		Assert.False(target.enabled);                      // OnSceneExit
	}

	[Fact]
	public void SceneLoadedUnaskedIsThrownAway()
	{
		var loaded = new List<string>();
		Application.levelLoader = (name, additive) => { loaded.Add(name); Level(name).gameObject.SetActive(true); };
		new GameObject("MenuPrefabLoader", typeof(MenuPrefabLoader));
		var scene = Level("101Start", "102Tower");
		scene.gameObject.SetActive(true);
		// The loader still runs, so the name is recorded, but the arriving scene must be discarded
		// because no turned-on scene lists it.
		SceneLoader.Load("999Elsewhere");                  // no turned-on scene has it as a neighbour
		Engine.Seconds(0.5f);
		Assert.Equal(new[] { "999Elsewhere" }, loaded);
		Assert.Null(GameObject.Find("/999Elsewhere"));
		Assert.Equal(new[] { scene }, Scene.allScenes);
	}

	// ---- trigger areas ----

	[Fact]
	public void TriggerAreaSeesThePlayerEnterAndLeaveButNotOtherBodies()
	{
		// The area covers ±2 around the origin, and both bodies start far outside it.
		var area = Box<PlayerSensitiveArea>("Area", Vector3.zero, new Vector3(4, 4, 4), true);
		area.gameObject.SetActive(true);
		var crate = Box<Rigidbody>("Crate", new Vector3(20, 0, 0), Vector3.one, false);
		crate.useGravity = false;
		crate.gameObject.SetActive(true);
		var player = MakePlayer(new Vector3(20, 5, 0));
		Engine.Frames(2);

		// The crate enters the area but is not the player, so the suspect list must stay empty.
		Move(crate, Vector3.zero);
		Assert.Empty(area.suspects);
		Move(player, new Vector3(1, 1, 0));
		Assert.Same(player, area.player);
		Assert.Equal(new[] { player }, area.suspects);
		Move(player, new Vector3(20, 5, 0));
		Assert.Null(area.player);
		Assert.Empty(area.suspects);
	}

	// ---- magnetism ----

	static Attractor Magnet(string name, Vector3 at, Charge charge)
	{
		var body = Box<Rigidbody>(name, at, Vector3.one, false);
		body.useGravity = false;
		body.gameObject.SetActive(true);
		// The 10-unit proximity trigger, centred on the body, reaches the other magnet 3 units
		// away.
		var prox = Box<AttractorProximity>("Proximity", at, new Vector3(10, 10, 10), true, body.transform);
		prox.type = ProximityType.All;
		prox.gameObject.SetActive(true);
		// The body is switched off again so that the Attractor is added and configured before it
		// wakes. The last line of the method switches it back on.
		body.gameObject.SetActive(false);
		var a = body.gameObject.AddComponent<Attractor>();
		a.charge = charge;
		a.strength = 1;
		a.fieldShape = FieldShape.Circular;
		a.proximity = prox;
		body.gameObject.SetActive(true);
		return a;
	}

	static float Gap(Charge a, Charge b)
	{
		// The magnets start 3 units apart, at x = -1.5 and x = 1.5, and the returned gap is
		// measured after 0.5 s.
		var left = Magnet("Left", new Vector3(-1.5f, 0, 0), a);
		var right = Magnet("Right", new Vector3(1.5f, 0, 0), b);
		Engine.Seconds(0.5f);
		return right.transform.position.x - left.transform.position.x;
	}

	[Fact]
	public void OppositeChargesAttract()
	{
		Assert.True(Gap(Charge.Positive, Charge.Negative) < 2.9f);
	}

	[Fact]
	public void LikeChargesRepel()
	{
		Assert.True(Gap(Charge.Negative, Charge.Negative) > 3.1f);
	}

	[Fact]
	public void NeutralObjectFeelsNoForce()
	{
		// Precision 3 means the gap must round to 3.000 at three decimals.
		Assert.Equal(3f, Gap(Charge.Positive, Charge.Neutral), 3);
	}

	// ---- spawner pool ----

	[Fact]
	public void PooledObjectGoesBackToItsSpawnerAndComesOutAgain()
	{
		var item = Box<PooledObject>("Drop", Vector3.zero, Vector3.one, false);
		// The kinematic body keeps the pooled item from falling, so it stays where it is placed.
		item.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		var other = Box<Rigidbody>("Stone", new Vector3(0, -20, 0), Vector3.one, false);
		other.isKinematic = true;
		other.gameObject.SetActive(true);
		// The drain covers y from -12 to -8, and the stone starts outside it at -20.
		var returner = Box<PooledObjectReturner>("Drain", new Vector3(0, -10, 0), new Vector3(4, 4, 4), true);
		returner.gameObject.SetActive(true);

		var go = new GameObject("Spawner");
		go.SetActive(false);
		go.transform.position = new Vector3(0, 5, 0);
		go.AddComponent<SpawnerToken>().spawnerName = "drops";
		var spawner = go.AddComponent<Spawner>();
		spawner.target = item.gameObject;
		spawner.useObjectPool = true;
		// The pool holds just the one item, so a second spawn needs that item to come back first.
		spawner.objectPool = new[] { item };
		spawner.liveSeconds = 1;                          // a pooled unit is not timed out
		spawner.waitSeconds = 1;
		go.SetActive(true);

		Engine.Seconds(0.2f);
		Assert.True(item.gameObject.activeSelf);
		// The item comes out of the pool at the spawner's own position.
		Assert.Equal(new Vector3(0, 5, 0), item.transform.position);

		Move(other, new Vector3(0, -10, 0));               // not pooled: the drain leaves it alone
		Assert.True(other.gameObject.activeSelf);
		// Entering the drain hands the pooled item back, which deactivates it.
		Move(item, new Vector3(0, -10, 0));
		Assert.False(item.gameObject.activeSelf);

		// 1.2 s is longer than the 1 s waitSeconds, so the spawner has sent the returned item out
		// again at its position.
		Engine.Seconds(1.2f);
		Assert.True(item.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, 5, 0), item.transform.position);
	}

	// ---- camera ----

	[Fact]
	public void CameraFollowsThePlayerAlongTheRail()
	{
		var cam = new GameObject("Main Camera", typeof(Camera));
		// The controller finds the camera through this tag.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -25);
		var controller = cam.AddComponent<CameraController>();

		var rail = new GameObject("Rail");
		rail.SetActive(false);
		// The rail line sits at y = 2 and spans x from -10 to 10. The player area covers ±15 along
		// x.
		var railArea = Box<CameraArea>("Area", new Vector3(0, 2, 0), new Vector3(20, 0.01f, 1), true, rail.transform);
		var playerArea = Box<CameraPlayerArea>("PlayerArea", Vector3.zero, new Vector3(30, 10, 10), true, rail.transform);
		// The CameraRail is added while the rail object is inactive and after both areas exist, so
		// it wakes only once the parts are in place.
		rail.AddComponent<CameraRail>();
		railArea.gameObject.SetActive(true);
		playerArea.gameObject.SetActive(true);
		rail.SetActive(true);

		var player = MakePlayer(new Vector3(-5, 0, 0));
		Engine.Seconds(1f);
		// The player steps one unit every 10 frames through the 14 positions from -5 to 8, so the
		// camera follows gradually instead of jumping.
		for (float x = -5; x <= 8; x += 1)
		{
			player.transform.position = new Vector3(x, 0, 0);
			Engine.Frames(10);
		}
		Engine.Seconds(1f);
		var p = cam.transform.position;
		// Precision 0 means the x position must round to 8.
		Assert.Equal(8f, p.x, 0);                          // along the rail with the player
		Assert.Equal(2f, p.y, 1);                          // held on the rail's line, not the player's
		Assert.Equal(-25f, p.z, 1);                        // at the rail's depth
	}

	[Fact]
	public void DeathScreenFromTheGameConfigShowsUntilRespawnButNeedsACamera()
	{
		var screen = Engine.Prefab("DeathScreen", typeof(CameraScreen));
		// Death loads the screen from this resource path.
		Resources.Add("Prefabs/DeathScreen", screen);
		CameraController.Death();                          // no camera yet: nothing to show it on
		Assert.Null(UnityEngine.Object.FindObjectOfType<CameraScreen>());

		var cam = new GameObject("Main Camera", typeof(Camera), typeof(Animation), typeof(CameraController));
		CameraController.Death();
		var shown = UnityEngine.Object.FindObjectOfType<CameraScreen>();
		// The screen is shown as a child of the camera's transform.
		Assert.Same(cam.transform, shown.transform.parent);
		// The screen must still exist after 0.3 s and be gone after 0.8 s. The Object bool
		// conversion in the asserts below turns false once the screen is destroyed.
		CameraController.Spawn(0.5f);
		Engine.Seconds(0.3f);
		Assert.True(shown);
		Engine.Seconds(0.5f);
		Assert.False(shown);
	}
}
