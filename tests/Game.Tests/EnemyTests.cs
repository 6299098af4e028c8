/*
 * Runs the game's enemy and boss behaviours through scripted scenes and checks what they do. Each
 * test builds the objects a level would hold, usually inactive, with a box collider and
 * components, then brings them alive so each Awake sees its siblings and the fields the test set.
 * It then steps frames or seconds through Engine and asserts on positions, animation names,
 * private fields read by reflection, and the saved slot. Wire and Part fill every inspector field
 * a test leaves unset with generated parts, using the static wiring list as the chain of
 * behaviours currently being filled. Animation events are sent by name with SendMessage.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Enemies and bosses, through the game's own classes on the objects a level would hold.
// Clip events (art that is not present) are sent by name, as the clip would send them.
public class EnemyTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this setup runs before each one and clears
	/// the statics the tests share.
	/// </summary>
	public EnemyTests()
	{
		Engine.Reset();
		// CreateTempSubdirectory makes a new, uniquely named directory on each call, so a slot
		// saved by one test is never read by another.
		Application.persistentDataPath = Directory.CreateTempSubdirectory("enemies").FullName;
		// Player.player is static; it is cleared so a player from an earlier test is not seen
		// before SpawnPlayer makes a new one.
		Player.player = null;
		MonsterNavigationNode.Reset();
		// Wire adds and removes its own entry, but a Wire that threw would leave entries behind,
		// and Part would then hand them out as owners above.
		wiring.Clear();
	}

	// ---- what a level would hold ----

	// An object made inactive, given its box and components, then brought to life as a scene load does.
	static GameObject Make(string name, Vector3 at, Vector3 size, bool trigger, params Type[] components)
	{
		// All components are already on the object when it wakes, so each one's Awake finds the
		// others.
		var o = Parts(name, at, size, trigger, components);
		o.SetActive(true);
		return o;
	}
	/// <summary>
	/// Returns the object still inactive, so the caller can set fields before any Awake runs.
	/// </summary>
	static GameObject Parts(string name, Vector3 at, Vector3 size, bool trigger, params Type[] components)
	{
		var o = new GameObject(name);
		// Made inactive before anything is added, so no component wakes until the caller activates
		// the object.
		o.SetActive(false);
		o.transform.position = at;
		var box = o.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		foreach (var t in components)
		{
			var c = o.AddComponent(t);
			// An Attractor gets a 6×6×6 trigger child for its proximity. Child wakes that child at
			// once, so its register exists before this object is activated.
			if (c is Attractor) ((Attractor)c).proximity = Child<AttractorProximity>(o, new Vector3(6, 6, 6));
		}
		return o;
	}
	// A child that comes alive before its parent (a proximity area's register exists before the Attractor reads it).
	static T Child<T>(GameObject parent, Vector3 size) where T : Component
	{
		// Built at the parent's position and made alive by Make. Setting transform.parent keeps
		// the world position, so the child ends up at local zero.
		var c = Make(typeof(T).Name, parent.transform.position, size, true, typeof(T));
		c.transform.parent = parent.transform;
		return c.GetComponent<T>();
	}
	// A part under a parent that is not alive yet: it wakes with its parent.
	static GameObject Sub(GameObject parent, string name, Vector3 at, params Type[] components)
	{
		// Nothing is deactivated here: under an inactive parent the components wait for it, and
		// under an active one they wake as they are added.
		var c = new GameObject(name);
		c.transform.parent = parent.transform;
		// Set after parenting, so the position is relative to the parent.
		c.transform.localPosition = at;
		foreach (var t in components) c.AddComponent(t);
		return c;
	}
	// The same with a trigger box first.
	static GameObject Trigger(GameObject parent, string name, Vector3 at, params Type[] components)
	{
		// The BoxCollider goes on before the listed components, so under an already active parent
		// they find a collider when they wake.
		var c = Sub(parent, name, at, typeof(BoxCollider));
		c.collider.isTrigger = true;
		foreach (var t in components) c.AddComponent(t);
		return c;
	}
	// A push button's PBInvoke calling a method of a behaviour beside it.
	static void Invokes(GameObject o, string script, string method) { var pb = o.GetComponent<PBInvoke>(); pb.targetScriptName = script; pb.targetMethodName = method; }
	/// <summary>
	/// An inactive root: everything built under it with Sub or Trigger wakes together when the test
	/// activates it.
	/// </summary>
	static GameObject Level() { var level = new GameObject("Level"); level.SetActive(false); return level; }
	/// <summary>
	/// A solid box with no behaviour, alive at once.
	/// </summary>
	static GameObject Ground(Vector3 at, Vector3 size) { return Make("Ground", at, size, false); }
	// A glove or staff hand (kinematic, so it goes where it is put), out of the way until used.
	static GameObject Hand(Type hand)
	{
		// Starts at (20, 20, 0), away from every scene the tests build, so it touches nothing
		// until a test moves it onto a target.
		var o = Parts("Hand", new Vector3(20, 20, 0), new Vector3(0.4f, 0.4f, 1), true, typeof(Rigidbody), hand);
		// Kinematic, so the tests move it by transform each step and physics never pulls it away.
		o.rigidbody.isKinematic = true;
		o.SetActive(true);
		return o;
	}

	// What a level holds in a behaviour's inspector fields that the test leaves unset: a part below it (with an
	// Animation, a renderer, a light and an audio source pool) for each GameObject, Transform or component field, the part's own fields likewise
	// one level down, four for an array; a field naming a game behaviour that it sits under gets that one.
	static System.Collections.Generic.List<Component> wiring = new System.Collections.Generic.List<Component>();
	/// <summary>
	/// depth 2 gives the owner's fields parts and those parts' own fields parts, and stops there.
	/// Wire(crow) calls Part at depth 2, which calls Wire(part, 1); that call's Part gets depth 1
	/// and wires nothing more.
	/// </summary>
	static void Wire(Component c, int depth = 2)
	{
		// While this owner's fields are filled, it counts as an owner above for Part's search, so
		// a nested field of this owner's type gets this owner back.
		wiring.Add(c);
		foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// An array field is judged by its element type.
			var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			// Only GameObject, Texture and non-abstract Component fields are filled; every other
			// field type is left alone.
			if (t != typeof(GameObject) && t != typeof(Texture) && (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract)) continue;
			// A single field is filled only when it is null or holds a destroyed object
			// (UnityEngine.Object's bool test), so fields the test set stay as they are.
			if (!f.FieldType.IsArray && !(UnityEngine.Object)f.GetValue(c)) f.SetValue(c, Part(c, t, f.Name, depth));
			else if (f.FieldType.IsArray && ((Array)f.GetValue(c)).Length == 0)
			{
				// Only an empty array is filled: with four parts named after the field plus 0 to
				// 3, such as "spawners0".
				var parts = Array.CreateInstance(t, 4);
				for (int i = 0; i < 4; i++) parts.SetValue(Part(c, t, f.Name + i, depth), i);
				f.SetValue(c, parts);
			}
		}
		// Once its fields are done it leaves the chain, so behaviours wired afterwards do not find
		// it as an owner.
		wiring.Remove(c);
	}
	/// <summary>
	/// One shared "Scene" root that parts hang under while they are built; it is made again when
	/// the check finds it missing or destroyed.
	/// </summary>
	static GameObject holder;
	/// <summary>
	/// Returns what a field of type t should hold: a texture, a behaviour already on the chain, or
	/// a new object below owner that carries the asked-for part.
	/// </summary>
	static object Part(Component owner, Type t, string name, int depth)
	{
		// A Texture field gets a new 1×1 Texture2D and no object.
		if (t == typeof(Texture)) return new Texture2D(1, 1);
		foreach (var above in wiring)
			if (t.Assembly == typeof(Player).Assembly && above.GetComponent(t)) return above.GetComponent(t);
		if (!holder) holder = new GameObject("Scene");
		var o = new GameObject(name);
		// Inactive while parts are added, so none of them wakes early.
		o.SetActive(false);
		o.transform.parent = holder.transform;
		// Placed at the owner, so position-based code in the part sees it where the owner is.
		o.transform.position = owner.transform.position;
		foreach (var extra in new[] { typeof(Animation), typeof(Renderer), typeof(Light), typeof(AudioSourcePool) })
			if (!extra.IsAssignableFrom(t)) o.AddComponent(extra == typeof(Renderer) ? typeof(MeshRenderer) : extra);
		// A GameObject field gets the object, a Transform field its transform, and any other type
		// a component added to it. Collider and Renderer fields get a BoxCollider and a
		// MeshRenderer.
		object part = t == typeof(GameObject) ? o : t == typeof(Transform) ? (object)o.transform
			: o.AddComponent(t == typeof(Collider) ? typeof(BoxCollider) : t == typeof(Renderer) ? typeof(MeshRenderer) : t);
		// The frameless default clip is named "", so GetAnimation finds it by name. It has no
		// frames, so it stops on the first Update and, being the default, is not started again.
		if (part is exSpriteAnimation) ((exSpriteAnimation)part).defaultAnimation = Clip("", WrapMode.Once);
		// The part's own fields are wired while it is still inactive, so its Awake sees them.
		if (depth > 1 && part is MonoBehaviour) Wire((Component)part, depth - 1);
		// Awake before the behaviour that uses it, as the scene has it.
		o.SetActive(true);
		// Moved under the owner only after it has woken; under an inactive owner it would
		// otherwise wait for the owner to wake.
		o.transform.parent = owner.transform;
		return part;
	}

	// A sprite clip with no frames (the art is not present).
	static exSpriteAnimClip Clip(string name, WrapMode mode)
	{
		// Has no frames, so its length is 0 and WrapSeconds returns 0 in every mode. A Once clip
		// ends on its first Update, while a Loop clip keeps playing with no frame to show.
		var clip = ScriptableObject.CreateInstance<exSpriteAnimClip>();
		clip.name = name; clip.wrapMode = mode;
		return clip;
	}

	/// <summary>
	/// The MainCamera tag is what Camera.main looks for.
	/// </summary>
	static void MainCamera() { new GameObject("Main Camera", typeof(Camera), typeof(Animation), typeof(CameraController)).tag = "MainCamera"; }

	static Player SpawnPlayer(Vector3 at)
	{
		// A clone of the built player prefab, placed at the given point.
		var player = (Player)UnityEngine.Object.Instantiate(HostLevel.BuildPlayerPrefab(), at, Quaternion.identity);
		// Two frames pass before returning; tests check what the player's arrival set off right
		// after, as the Crow test does with BirdStart2.
		Engine.Frames(2);
		return player;
	}

	// Frames until the condition holds (true) or the time is up (false).
	static bool Until(Func<bool> condition, float seconds)
	{
		// The condition is tested before any frame, so one that already holds costs none. The time
		// check comes only after a further condition test, so a condition that becomes true on the
		// frame that passes the end still counts. The loop relies on Engine.Frame moving Time.time
		// forward. With Time.time 10 and seconds 3, it gives up on the first check past 13.
		for (float end = Time.time + seconds; !condition(); Engine.Frame())
			if (Time.time > end) return false;
		return true;
	}

	// The slot's file as the slot screen reads it.
	static SavedGameState Saved()
	{
		SavedGameState got = null;
		// Slot 1 is the slot the boss tests open with SavedGame.NewGame(1).
		SavedGame.LoadPassively(1, s => got = s);
		// Polls for up to 500 frames with a 1 ms sleep each, and returns null if the callback
		// never ran.
		for (int i = 0; got == null && i < 500; i++) { Engine.Frame(); System.Threading.Thread.Sleep(1); }
		return got;
	}

	static T Field<T>(object o, string name)
	{
		FieldInfo f = null;
		// DeclaredOnly looks at one type at a time, so the loop climbs through the base classes
		// until one declares the name, which reaches private fields of base classes. A name that
		// no class in the chain declares ends in a NullReferenceException once t passes object.
		for (var t = o.GetType(); f == null; t = t.BaseType) f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
		return (T)f.GetValue(o);
	}

	// ---- walking monsters ----

	[Fact]
	public void IronlouseWalksTurnsAtAWallAndAKillZoneDestroysIt()
	{
		// The floor's top is at y = -0.5 and it spans x from -20 to 20.
		Ground(new Vector3(0, -1, 0), new Vector3(40, 1, 4));
		// A wall filling x from 3.5 to 4.5. The louse is 1 wide, so it is stopped with its centre
		// near x = 3, past the 2.5 the test checks.
		Ground(new Vector3(4, 1, 0), new Vector3(1, 4, 4));
		// Built inactive so the charge below is set before the louse wakes.
		var louse = Parts("Ironlouse", new Vector3(0, 0.01f, 0), Vector3.one, false, typeof(Rigidbody), typeof(ContactAwareBody),
			typeof(exSprite), typeof(exSpriteAnimation), typeof(Attractor), typeof(IronlouseAnimationController), typeof(AudioSourcePool),
			typeof(ChargeSoundEmitter), typeof(Ironlouse)).GetComponent<Ironlouse>();
		// A negative charge gives the "_negative" animation names asserted below.
		louse.GetComponent<Attractor>().charge = Charge.Negative;
		louse.gameObject.SetActive(true);
		var animations = louse.GetComponent<exSpriteAnimation>();
		Engine.Seconds(1);
		Assert.Equal("walk_negative", animations.GetCurrentAnimation().name);
		Engine.Seconds(2);
		Assert.True(louse.transform.position.x > 2.5f);
		Assert.Equal("turn_negative", animations.GetCurrentAnimation().name);
		// The event the turn clip would send at its end.
		louse.SendMessage("EndTurn");
		Engine.Seconds(1);
		// A negative x scale means the louse is flipped and now walks back toward the kill zone.
		Assert.True(louse.transform.localScale.x < 0 && louse.transform.position.x < 2.5f);
		Assert.Equal("walk_negative", animations.GetCurrentAnimation().name);

		// The kill zone fills x from -2.5 to -1.5 and acts only on the types named in
		// triggingTypes.
		var zone = Parts("KillZone", new Vector3(-2, 0, 0), new Vector3(1, 2, 2), true, typeof(KillZone)).GetComponent<KillZone>();
		zone.triggingTypes.Add("Ironlouse");
		zone.gameObject.SetActive(true);
		Engine.Seconds(2);
		// Unity's bool test on a destroyed component is false.
		Assert.False(louse);
	}

	[Fact]
	public void VoltWalkerChargesWhatItBumpsAndDiesFromTheStaff()
	{
		Ground(new Vector3(0, -1, 0), new Vector3(40, 1, 4));
		// A chargeable box 3 ahead, in the walker's path.
		var box = Make("Box", new Vector3(3, 0.5f, 0), new Vector3(1, 2, 2), false, typeof(Attractor)).GetComponent<Attractor>();
		box.chargeable = true;
		var walker = Parts("VoltWalker", new Vector3(0, 0.01f, 0), Vector3.one, false, typeof(Rigidbody), typeof(ContactAwareBody),
			typeof(exSprite), typeof(exSpriteAnimation), typeof(VoltWalkerAnimationController), typeof(AudioSourcePool), typeof(VoltWalker));
		Sub(walker, "Zap", Vector3.zero, typeof(exSprite), typeof(exSpriteAnimation));
		walker.SetActive(true);
		var animations = walker.GetComponent<exSpriteAnimation>();
		// The bump must charge the box Negative within 3 seconds.
		Assert.True(Until(() => box.charge == Charge.Negative, 3));
		Assert.Equal("deliver", animations.GetCurrentAnimation().name);
		// The event the deliver clip would send at its end.
		walker.SendMessage("EndDeliver");
		Engine.Seconds(0.5f);
		Assert.Contains(animations.GetCurrentAnimation().name, new[] { "walk", "turn" });

		// A staff hand dropped onto the walker.
		Make("Staff", walker.transform.position, Vector3.one, true, typeof(StaffChargeHand));
		Engine.Frames(3);
		Assert.Equal("die", animations.GetCurrentAnimation().name);
		Engine.Seconds(1.2f);
		Assert.False(walker);
	}

	[Fact]
	public void RobotWakesOnItsButtonWalksSinksOffTheGroundAndTumblesOnTheNext()
	{
		// Autotile ground 6 wide, from x = -3 to 3. Past its edge the robot sinks below y = -1.
		Make("Ground", new Vector3(0, -1, 0), new Vector3(6, 1, 4), false, typeof(Autotile));
		var o = Parts("Robot", new Vector3(0, 0.01f, 0), Vector3.one, false, typeof(Rigidbody), typeof(Animation), typeof(AudioSourcePool),
			typeof(PBTrigger), typeof(Robot));
		// Kinematic, so only the robot's own code moves it.
		o.rigidbody.isKinematic = true;
		var robot = o.GetComponent<Robot>();
		robot.bodymove = Sub(o, "Body", Vector3.zero, typeof(exSprite), typeof(exSpriteAnimation)).GetComponent<exSpriteAnimation>();
		robot.bodymove.defaultAnimation = Clip("Body Rotation", WrapMode.Loop);
		// A trigger just under the robot.
		Trigger(o, "LavaSinker", new Vector3(0, -0.6f, 0), typeof(RobotLavaSinker)).GetComponent<RobotLavaSinker>().robot = robot;
		o.SetActive(true);
		Engine.Seconds(1);
		// Before the button nothing plays on the robot's Animation.
		Assert.False(o.animation.isPlaying);

		o.GetComponent<PBTrigger>().PushButton();
		Assert.True(o.animation.IsPlaying("wakeup"));
		// The event the wakeup animation would send.
		o.SendMessage("OnWakeupTrigger");
		Engine.Seconds(1);
		Assert.True(o.transform.position.x > 1.5f && o.transform.position.y > 0);
		Engine.Seconds(2);
		Assert.True(o.transform.position.y < -1);

		// A second push makes it tumble, and the position must stay put from then on.
		o.GetComponent<PBTrigger>().PushButton();
		Assert.True(o.animation.IsPlaying("tumble 1"));
		var at = o.transform.position;
		Engine.Seconds(0.5f);
		Assert.Equal(at, o.transform.position);
	}

	// ---- predators ----

	// A predator with the parts Predator.Awake connects, an attack reach in front, and two navigation nodes:
	// its own on the left and the player's on the right, joined both ways.
	static T Predator<T>(Vector3 at) where T : Predator
	{
		// Built inactive so attackReach can be set before Predator.Awake.
		var o = Parts(typeof(T).Name, at, new Vector3(1.5f, 1.5f, 1), false, typeof(Rigidbody), typeof(ContactAwareBody),
			typeof(AudioSourcePool), typeof(MonsterNavigator), typeof(T));
		// No gravity, with rotation and z frozen, so the predator moves only in the x-y plane, by
		// its own code.
		o.rigidbody.useGravity = false;
		o.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		Sub(o, "AnimationHandler", Vector3.zero, typeof(exSprite), typeof(exSpriteAnimation), typeof(PredatorAnimationHandler));
		Trigger(o, "GrabHand", new Vector3(0.8f, 0.8f, 0), typeof(PredatorGrabHand));
		var reach = Trigger(o, "AttackReach", new Vector3(1.2f, 0, 0), typeof(PredatorReach));
		var predator = o.GetComponent<T>();
		predator.attackReach = reach.GetComponent<PredatorReach>();
		// The left node fills x from -10 to -2 and the right one from -2 to 8, so they touch at x
		// = -2.
		var left = Make("NodeLeft", new Vector3(-6, 1, 0), new Vector3(8, 4, 4), true, typeof(MonsterNavigationNode)).GetComponent<MonsterNavigationNode>();
		var right = Make("NodeRight", new Vector3(3, 1, 0), new Vector3(10, 4, 4), true, typeof(MonsterNavigationNode)).GetComponent<MonsterNavigationNode>();
		// Neighbours are linked by node name and direction.
		left.neighbours.Add(new MonsterNavigationNeighbour { name = "NodeRight", direction = MonsterNavigationDirection.Right });
		right.neighbours.Add(new MonsterNavigationNeighbour { name = "NodeLeft", direction = MonsterNavigationDirection.Left });
		Ground(new Vector3(0, -0.5f, 0), new Vector3(60, 1, 4));
		return predator;
	}

	[Fact]
	public void GrueFollowsTheNavigationHintToThePlayerAndEatsIt()
	{
		// The grue starts inside the left node and the player inside the right one, so reaching
		// the player means crossing over.
		var grue = Predator<Grue>(new Vector3(-8, 0.76f, 0));
		grue.mustEatToKill = true;
		grue.gameObject.SetActive(true);
		var player = SpawnPlayer(new Vector3(4, 0.76f, 0));
		// Reads the predator's private currentAnimation field.
		Func<string> playing = () => Field<Predator.Animation>(grue, "currentAnimation").name;
		Engine.Seconds(1);
		Assert.Equal("run", playing());
		Assert.True(Until(() => playing() == "attack", 5));
		Assert.True(grue.transform.position.x > 1);
		// The event that the attack clip's hit frame would send; the player must be gone one frame
		// later.
		grue.GetComponentInChildren<PredatorAnimationHandler>().SendMessage("attack");
		Engine.Frame();
		Assert.False(player);
	}

	[Fact]
	public void SoldierRunsIntoThePlayerKillsItAndDiesFromTheStaff()
	{
		// The soldier's death effect comes from this path; its clone is asserted below.
		Resources.Add("Prefabs/SoldierParticles", Engine.Prefab("SoldierParticles"));
		var soldier = Predator<Soldier>(new Vector3(-8, 0.76f, 0));
		// Variation _2 gives the "_2" animation names.
		soldier.variation = SoldierVariation._2;
		soldier.gameObject.SetActive(true);
		var player = SpawnPlayer(new Vector3(4, 0.76f, 0));
		Engine.Seconds(1);
		Assert.Equal("run_2", Field<Predator.Animation>(soldier, "currentAnimation").name);
		// The player must be dying within 6 seconds of contact.
		Assert.True(Until(() => player.IsDying(), 6));

		Make("Staff", soldier.transform.position, Vector3.one, true, typeof(StaffChargeHand));
		Engine.Frames(3);
		Assert.Equal("death_killzone", Field<Predator.Animation>(soldier, "currentAnimation").name);
		Assert.NotNull(GameObject.Find("SoldierParticles(Clone)"));
		Engine.Seconds(1.2f);
		Assert.False(soldier);
	}

	// ---- fliers, flowers, spawners and turrets ----

	[Fact]
	public void FlowerForceChargesThePlayerAFlierHomesInOnItAndAMagnetFlyAndABalloonDrift()
	{
		Ground(new Vector3(0, -0.5f, 0), new Vector3(60, 1, 4));
		// The fly area sits under a root named "Level".
		var area = Parts("FlyArea", new Vector3(0, 3, 0), new Vector3(30, 10, 4), true, typeof(FlyArea));
		area.transform.parent = new GameObject("Level").transform;
		area.SetActive(true);
		// Starts 10 from the player, which the test measures as more than 8 away.
		var flier = Make("Flier", new Vector3(10, 4, 0), new Vector3(0.5f, 0.5f, 1), false, typeof(Flier)).GetComponent<Flier>();
		var fly = Make("MagnetFly", new Vector3(-10, 5, 0), new Vector3(0.3f, 0.3f, 0.3f), false, typeof(MagnetFly));
		fly.rigidbody.useGravity = false;
		var balloon = Make("Balloon", new Vector3(-14, 2, 0), new Vector3(0.5f, 0.5f, 0.5f), false, typeof(Rigidbody), typeof(headbaloon));
		var o = Parts("Flower", new Vector3(3, 0.75f, 0), new Vector3(1, 1.5f, 1), true, typeof(AudioSourcePool), typeof(exSprite),
			typeof(exSpriteAnimation), typeof(Flower));
		var flower = o.GetComponent<Flower>();
		// How many seconds the flower's charge lasts on the player.
		flower.playerChargeDuration = 3;
		flower.deliverOverlay = Sub(o, "DeliverOverlay", Vector3.zero, typeof(exSprite), typeof(exSpriteAnimation)).GetComponent<exSpriteAnimation>();
		flower.deliverOverlaySprite = flower.deliverOverlay.GetComponent<exSprite>();
		flower.idleOverlay = Sub(o, "IdleOverlay", Vector3.zero, typeof(exSprite), typeof(exSpriteAnimation)).GetComponent<exSpriteAnimation>();
		o.SetActive(true);
		var player = SpawnPlayer(new Vector3(0, 0.76f, 0));
		var attractor = player.GetComponent<Attractor>();
		Engine.Seconds(0.5f);
		// Away from the flower, the player is not charged Negative.
		Assert.NotEqual(Charge.Negative, attractor.charge);
		float away = Vector3.Distance(flier.transform.position, player.transform.position);
		Assert.True(away > 8);

		// Putting the player on the flower's trigger charges it and starts the deliver animation.
		player.transform.position = flower.transform.position;
		Engine.Frames(3);
		Assert.Equal(Charge.Negative, attractor.charge);
		Assert.Equal("deliver", o.GetComponent<exSpriteAnimation>().GetCurrentAnimation().name);
		Engine.Seconds(1.5f);
		// The flier must close more than 5 of the starting distance within 1.5 seconds.
		Assert.True(Vector3.Distance(flier.transform.position, player.transform.position) < away - 5);
		Assert.NotEqual(Vector3.zero, fly.rigidbody.velocity);
		// The balloon starts at y = 2 and must drift up past 4.
		Assert.True(balloon.transform.position.y > 4);
	}

	[Fact]
	public void SpawnerSpawnsItsUnitsAndReplacesOneThatTimesOut()
	{
		var o = Parts("Spawner", new Vector3(0, 5, 0), Vector3.one, true, typeof(Spawner));
		// The test never adds the SpawnerToken; it is on the object once the Spawner is there.
		o.GetComponent<SpawnerToken>().spawnerName = "drops";
		var spawner = o.GetComponent<Spawner>();
		spawner.target = Engine.Prefab("Drop", typeof(BoxCollider), typeof(Rigidbody));
		// Two units, one second apart, each living 2.5 seconds. One is out at 0.5 s and two at 1.5
		// s. At 2.8 s the first has timed out and a replacement keeps the count at two.
		spawner.units = 2;
		spawner.waitSeconds = 1;
		spawner.liveSeconds = 2.5f;
		spawner.startSpeed = new Vector3(0, -1, 0);
		o.SetActive(true);
		Engine.Seconds(0.5f);
		Assert.Equal(1, o.transform.childCount);
		var first = o.transform.GetChild(0).gameObject;
		// A start speed of -1 plus gravity pulls it below -1.
		Assert.True(first.rigidbody.velocity.y < -1);
		Engine.Seconds(1);
		Assert.Equal(2, o.transform.childCount);
		Assert.Equal(2, SpawnerChild.Count("drops"));
		Engine.Seconds(1.3f);
		Assert.False(first);
		Assert.Equal(2, o.transform.childCount);
	}

	[Fact]
	public void TurretAimsAtThePlayerItsBulletCutsAJointAndATrollBulletKills()
	{
		Ground(new Vector3(0, -0.5f, 0), new Vector3(60, 1, 4));
		var player = SpawnPlayer(new Vector3(0, 0.76f, 0));
		// The turret sits at (6, 4), above and to the right of the player at the origin.
		var turret = Make("Turret", new Vector3(6, 4, 0), Vector3.one, false, typeof(PalaceTurret));
		// A lamp hanging by a FixedJoint between the turret and the player.
		var lamp = Make("Lamp", new Vector3(3, 2.4f, 0), Vector3.one, false, typeof(Rigidbody), typeof(FixedJoint));
		var bullet = Make("Bullet", turret.transform.position, new Vector3(0.3f, 0.3f, 0.3f), true, typeof(PalaceBullet));
		bullet.GetComponent<PalaceBullet>().speed = 3;
		Engine.Frames(2);
		// After two frames the turret's forward axis points within 1 degree of the player.
		Assert.True(Vector3.Angle(turret.transform.forward, player.transform.position - turret.transform.position) < 1);
		Engine.Seconds(1.5f);
		// The bullet has cut the joint, so the component is gone.
		Assert.Null(lamp.GetComponent<FixedJoint>());
		Assert.True(Vector3.Distance(bullet.transform.position, player.transform.position) < 3);

		var troll = Parts("TrollBullet", new Vector3(2, 0.8f, 0), new Vector3(0.3f, 0.3f, 0.3f), false, typeof(Rigidbody), typeof(TrollBulletSmall));
		troll.rigidbody.useGravity = false;
		// Fired left at 4 units a second from x = 2, toward the player at x = 0.
		troll.rigidbody.velocity = new Vector3(-4, 0, 0);
		troll.GetComponent<TrollBulletSmall>().speed = 4;
		// It must be gone 3 seconds on.
		troll.GetComponent<TrollBulletSmall>().liveTime = 3;
		troll.SetActive(true);
		Assert.True(Until(() => player.IsDying(), 2));
		Engine.Seconds(3);
		Assert.False(troll);
	}

	// ---- bosses ----

	[Fact]
	public void CrowFightStartsOnItsAreaTakesThreeHitsFromBehindAndDies()
	{
		Ground(new Vector3(0, -0.5f, 0), new Vector3(60, 1, 4));
		var o = Parts("Crow", new Vector3(0, 4, 0), new Vector3(3, 2, 1), false, typeof(Animation), typeof(PBTrigger), typeof(PBInvoke), typeof(Crow));
		// The push button's PBInvoke calls Crow.StartBossFight.
		Invokes(o, "Crow", "StartBossFight");
		var crow = o.GetComponent<Crow>();
		crow._crowBehind = Trigger(o, "Behind", new Vector3(-2, 0, 0), typeof(CrowBehind)).GetComponent<CrowBehind>();
		// Wired before activation, so the crow's Awake sees its generated parts.
		Wire(crow);
		o.SetActive(true);
		// Entering the arena fires the remote trigger, which finds its target by the name "Crow".
		var arena = Parts("Arena", new Vector3(0, 3, 0), new Vector3(20, 8, 4), true, typeof(PBTriggerArea), typeof(PBNamedRemoteTrigger));
		arena.GetComponent<PBNamedRemoteTrigger>().target = "Crow";
		arena.SetActive(true);
		Engine.Seconds(1);
		// Nothing plays until the player enters.
		Assert.False(o.animation.isPlaying);

		SpawnPlayer(new Vector3(5, 0.76f, 0));
		Assert.True(o.animation.IsPlaying("BirdStart2"));
		Assert.True(Until(() => o.animation.IsPlaying("birdMoveRight1") || o.animation.IsPlaying("birdBlowRight1"), 7));

		var hand = Hand(typeof(ChargeHand));
		for (int hit = 1; hit <= 3; hit++)
		{
			// In and out again each time, so every hit is a fresh entry into the behind trigger.
			hand.transform.position = crow._crowBehind.transform.position;
			Engine.Frames(2);
			hand.transform.position = new Vector3(20, 20, 0);
			Engine.Frames(2);
			Assert.Equal(hit, Field<int>(crow, "deathCounter"));
			Assert.True(o.animation.IsPlaying(hit < 3 ? "birdFetchDebris1" : "birdDie1"));
			// Waits until the crow can be hit again before the next loop.
			if (hit < 3) Assert.True(Until(() => Field<bool>(crow, "canGetHit"), 2));
			if (hit == 2)                                                   // the turn after the second hit, then it attacks again
				Assert.True(Until(() => o.animation.IsPlaying("birdMoveRight1") || o.animation.IsPlaying("birdBlowRight1"), 12));
		}
		// The event the death animation would send; the crow is gone one frame later.
		o.SendMessage("RemoveBird");
		Engine.Frame();
		Assert.False(o);
	}

	[Fact]
	public void FernusWakesOnItsEntranceEatsNineCoalsThroughThreeStagesAndSavesItsDefeat()
	{
		// A new game in slot 1; the defeat is read back from that slot's file at the end.
		SavedGame.NewGame(1);
		Engine.frameDelta = 0.05f;
		MainCamera();
		var o = Parts("Fernus", new Vector3(0, 3, 0), new Vector3(4, 4, 1), true, typeof(Animation), typeof(AudioSourcePool), typeof(Fernus));
		var fernus = o.GetComponent<Fernus>();
		fernus.fieldProjection = Engine.Prefab("Beam", typeof(MeshFilter), typeof(MeshRenderer), typeof(FieldProjection)).GetComponent<FieldProjection>();
		var mouth = Trigger(o, "Mouth", new Vector3(0, -1, 0), typeof(KillZone));
		// The mouth kills BasicAttractor objects and tells the fernus through its listeners.
		mouth.GetComponent<KillZone>().triggingTypes.Add("BasicAttractor");
		mouth.GetComponent<KillZone>().listeners.Add(fernus);
		fernus.mouth = mouth.collider;
		fernus.fernusEntrance = Trigger(o, "Entrance", new Vector3(-6, -2, 0), typeof(FernusEntrance)).GetComponent<FernusEntrance>();
		fernus.fernusEntrance.fernus = fernus;
		Wire(fernus);
		// Cleared after Wire, which had given the spawner a generated target.
		fernus.spawner.target = null;
		// The generated floor is made kinematic.
		fernus.floor.isKinematic = true;
		o.SetActive(true);
		Ground(new Vector3(0, -0.5f, 0), new Vector3(60, 1, 4));
		Engine.Frames(2);
		Assert.True(o.animation.IsPlaying("Sleep5"));
		Assert.False(fernus.leftEye.activeSelf);

		SpawnPlayer(new Vector3(-6, 0.76f, 0));
		// The entrance trigger wakes the eyes and kill fields.
		Assert.True(fernus.leftEye.activeSelf && fernus.leftKillField.activeSelf);
		for (int coal = 1; coal <= 9; coal++)
		{
			Assert.True(Until(() => fernus.mouth.enabled, 30), "mouth opens for coal " + coal);
			// Three coals per stage, by integer division: coals 1–3 give state 0, 4–6 state 1 and
			// 7–9 state 2.
			Assert.Equal((Fernus.FernusState)((coal - 1) / 3), Field<Fernus.FernusState>(fernus, "currentState"));
			var lump = Parts("Coal", mouth.transform.position, new Vector3(0.5f, 0.5f, 0.5f), false, typeof(Rigidbody), typeof(Attractor),
				typeof(AudioSourcePool), typeof(ChargeSoundEmitter), typeof(BasicAttractor));
			lump.rigidbody.useGravity = false;
			lump.SetActive(true);
			Engine.Frames(3);
			Assert.False(lump);
			// The count starts again every third coal: coal 3 leaves 0 and coal 4 leaves 1.
			Assert.Equal(coal % 3, fernus.coalEaten);
		}
		string loaded = null;
		// Records which level the game asks to load instead of loading it.
		Application.levelLoader = (name, additive) => loaded = name;
		Assert.True(Until(() => Field<Fernus.FernusState>(fernus, "currentState") == Fernus.FernusState.dead, 30));
		Assert.Equal("EndDemo", loaded);
		Assert.True((Saved().defeatedBosses & Boss.Fernus) != 0);
	}

	[Fact]
	public void FaradeusStartsOnItsTriggerTakesFourHeartHitsBetweenAttackCyclesAndSavesItsDefeat()
	{
		SavedGame.NewGame(1);
		MainCamera();
		Ground(new Vector3(0, -0.5f, 0), new Vector3(60, 1, 4));
		var o = Parts("Pharadeus", new Vector3(0, 4, 0), new Vector3(3, 2, 1), false, typeof(Animation), typeof(AudioSourcePool), typeof(Pharadeus));
		// The boss's box is a trigger.
		o.collider.isTrigger = true;
		var boss = o.GetComponent<Pharadeus>();
		boss.heart = Trigger(o, "Heart", Vector3.zero, typeof(PharadeusHeart));
		boss.heart.GetComponent<PharadeusHeart>().boss = boss;
		boss.eggBomb = Engine.Prefab("Egg", typeof(Rigidbody), typeof(PharadeusEgg)).GetComponent<PharadeusEgg>();
		boss.landingDustPrefab = Engine.Prefab("LandingDust", typeof(exSprite), typeof(exSpriteAnimation));
		// An empty default clip, so each landing dust's animation ends at once.
		boss.landingDustPrefab.GetComponent<exSpriteAnimation>().defaultAnimation = Clip("", WrapMode.Once);
		Wire(boss);
		o.SetActive(true);
		var start = Parts("StartPharadeus", new Vector3(8, 1, 0), new Vector3(2, 2, 4), true, typeof(StartPharadeus));
		start.GetComponent<StartPharadeus>().boss = boss;
		start.SetActive(true);
		Engine.Seconds(1);
		// The start barrier is active before the fight.
		Assert.True(boss.startBarrier.activeSelf);

		var player = SpawnPlayer(new Vector3(8, 0.76f, 0));
		Assert.True(boss.mainBodyAnim.IsPlaying("Awake"));
		var hand = Hand(typeof(ChargeHand));
		for (int hit = 1; hit <= 4; hit++)
		{
			// Before each hit, waits until the boss both can be damaged and can fly normally.
			Assert.True(Until(() => Field<bool>(boss, "canBeDamaged") && Field<bool>(boss, "normalFlightPossible"), 30), "open to hit " + hit);
			Assert.False(boss.startBarrier.activeSelf);
			// The player goes to the body, and the heart must then be active.
			player.transform.position = boss.mainBodyTrans.position;
			Engine.Frames(2);
			Assert.True(boss.heart.activeSelf);
			hand.transform.position = boss.heart.transform.position;
			Engine.Frames(2);
			hand.transform.position = new Vector3(20, 20, 0);
			// Lives left are 3 minus the hits, never below 0: hits 1 to 4 leave 2, 1, 0 and 0.
			Assert.Equal(Mathf.Max(0, 3 - hit), Field<int>(boss, "livesLeft"));
			Assert.False(Field<bool>(boss, "canBeDamaged"));
			player.transform.position = new Vector3(8, 0.76f, 0);
		}
		Assert.True(Until(() => Field<bool>(boss, "bossDisabled"), 10));
		Assert.True(boss.exitGate.animation.IsPlaying("PharadeusExitGateOpen"));
		Assert.True((Saved().defeatedBosses & Boss.Faradeus) != 0);
	}

	[Fact]
	public void NicolaiFightStartsOnceFromEitherTriggerFiresItsShotsAndFieldsAndNikolaiPullsTheLever()
	{
		var nikolai = Predator<Nikolai>(new Vector3(-8, 0.76f, 0));
		nikolai.gameObject.SetActive(true);
		var o = Parts("Nikolas", new Vector3(0, 3, 0), Vector3.one, true, typeof(Animation), typeof(Nikolas));
		var nico = o.GetComponent<Nikolas>();
		nico.nikolai = nikolai;
		nico.redShot = Engine.Prefab("RedShot", typeof(SphereCollider), typeof(Rigidbody));
		nico.blueShot = Engine.Prefab("BlueShot", typeof(SphereCollider), typeof(Rigidbody));
		// Clip events go through this link object, which passes them to the nico.
		var link = Sub(o, "Fight", Vector3.zero, typeof(NicoAnimEventLink)).GetComponent<NicoAnimEventLink>();
		link.nico = nico;
		var two = Sub(o, "StageTwo", Vector3.zero, typeof(AudioSourcePool), typeof(NicoStageTwo)).GetComponent<NicoStageTwo>();
		var three = Sub(o, "StageThree", Vector3.zero, typeof(NicoStageThree)).GetComponent<NicoStageThree>();
		// Each of the four is wired before the root wakes.
		foreach (var c in new Component[] { nico, link, two, three }) Wire(c);
		o.SetActive(true);
		var left = Make("StartLeft", new Vector3(4, 1, 0), new Vector3(1, 2, 4), true, typeof(NicoStartTrigger)).GetComponent<NicoStartTrigger>();
		var right = Make("StartRight", new Vector3(8, 1, 0), new Vector3(1, 2, 4), true, typeof(NicoStartTrigger)).GetComponent<NicoStartTrigger>();
		// Each trigger knows the other, so whichever fires first can shut the other off.
		left.otherTrigger = right;
		right.otherTrigger = left;
		left.nico = right.nico = nico;
		Engine.Seconds(0.5f);
		Assert.False(nico.fightAnimation.isPlaying);
		Assert.False(two.killFieldsLeft[0].activeSelf);

		var player = SpawnPlayer(new Vector3(4, 0.76f, 0));
		Assert.True(nico.fightAnimation.isPlaying);
		// The player entered the left trigger, and the right one is now inactive.
		Assert.False(Field<bool>(right, "isActive"));
		// The event the fight animation would send; the red shot's clone must fly right faster
		// than 9.
		link.SendMessage("FireShotRed");
		var shot = GameObject.Find("RedShot(Clone)");
		Assert.True(shot.rigidbody.velocity.x > 9);
		two.StageActivator();
		three.StageActivator();
		Engine.Seconds(1.1f);
		Assert.True(two.killFieldsLeft[1].activeSelf && two.killFieldsRight[1].activeSelf && three.killFieldTwoRight.activeSelf);
		three.OnSceneExit();
		Assert.False(three.killFieldOneLeft.activeSelf);

		// Placed on nikolai so the predator is in the lever area at once.
		var lever = Parts("LeverPuller", nikolai.transform.position, new Vector3(2, 2, 4), true, typeof(NicoLeverPuller));
		lever.GetComponent<NicoLeverPuller>().animationPoint = Sub(lever, "Point", new Vector3(0.5f, 0, 0)).transform;
		lever.SetActive(true);
		Assert.True(Until(() => Field<Predator.Animation>(nikolai, "currentAnimation").name == "pull_lever", 2));
	}

	[Fact]
	public void OrbStartsOnItsTriggerLosesItsShieldThenThreeLivesToTheStaffFallsAndSavesItsDefeat()
	{
		var log = new System.Collections.Generic.List<string>();
		// Everything the engine logs is collected and checked at the end for exceptions and
		// errors.
		Engine.log = log.Add;
		SavedGame.NewGame(1);
		HostScene.BuildSoundBank();   // the first scene's
		MainCamera();
		new GameObject("Menu", typeof(MenuPrefabLoader));
		foreach (var t in new[] { typeof(OrbBlackout), typeof(OrbSparkController), typeof(OrbFloorController) })
			Wire(Make(t.Name, Vector3.zero, Vector3.one, true, typeof(MeshRenderer), t).GetComponent(t));
		var level = Level();
		var oleg = Sub(level, "OlegOrbSequence", Vector3.zero, typeof(AudioSourcePool), typeof(OlegOrbSequence)).GetComponent<OlegOrbSequence>();
		Wire(oleg);
		level.SetActive(true);
		Ground(new Vector3(0, -0.5f, 0), new Vector3(60, 1, 4));
		var o = Parts("Orb", new Vector3(0, 6, 0), new Vector3(4, 4, 1), true, typeof(AudioSourcePool), typeof(OrbBoss));
		var boss = o.GetComponent<OrbBoss>();
		boss.eyeChargeMultiplier = 4;
		boss.eyeBeam = Sub(o, "EyeBeam", new Vector3(0, 20, 0), typeof(BoxCollider), typeof(MeshRenderer));
		boss.eyeStaffRecievers = new OrbStaffReciever[4];
		for (int i = 0; i < 4; i++)
		{
			// Four shields 3 apart, at local x = -4.5, -1.5, 1.5 and 4.5, and 3 up.
			boss.eyeStaffRecievers[i] = Trigger(o, "Shield" + i, new Vector3(3 * i - 4.5f, 3, 0), typeof(AudioSourcePool), typeof(OrbStaffReciever)).GetComponent<OrbStaffReciever>();
			Wire(boss.eyeStaffRecievers[i]);
		}
		Wire(boss);
		o.SetActive(true);
		Make("OrbStart", new Vector3(6, 1, 0), new Vector3(2, 2, 4), true, typeof(OrbStart)).GetComponent<OrbStart>().boss = boss;
		Engine.Seconds(0.5f);
		Assert.False(boss.bossActive);

		var player = SpawnPlayer(new Vector3(6, 0.76f, 0));
		Assert.True(boss.gorb.IsPlaying("gorbAwaken"));
		Assert.True(Until(() => boss.bossActive && !boss.rotateShieldPreBoss, 5));
		var staff = Hand(typeof(StaffChargeHand));
		foreach (var shield in boss.eyeStaffRecievers)
		{
			staff.transform.position = shield.transform.position;
			// Each shield's collider turns off once the staff has charged it.
			Assert.True(Until(() => !shield.collider.enabled, 5));
		}
		Assert.Equal(0, Field<int>(boss, "shieldPiecesLeft"));
		Assert.True(boss.gorb.IsPlaying("ChargeMegaBeam"));
		// The event the mega beam charge would send.
		o.SendMessage("MegaBeamAttack");
		for (int lives = 2; lives >= 0; lives--)
		{
			staff.transform.position = new Vector3(20, 20, 0);
			// The staff is moved away before each opening, so every life lost starts a fresh
			// contact.
			Assert.True(Until(() => Field<bool>(boss, "mainBodyCanRecieve"), 8), "open at " + lives);
			staff.transform.position = o.transform.position;
			Assert.True(Until(() => Field<int>(boss, "livesLeft") == lives, 8));
		}
		Assert.True(boss.gorb.IsPlaying("LostCable3"));
		// The event that starts the fall; a trigger at the player then ends it.
		o.SendMessage("StartFallSequence");
		Engine.Seconds(2);
		Make("FallEnd", player.transform.position, new Vector3(2, 2, 4), true, typeof(OrbFallEndTrigger));
		Engine.Seconds(3);
		// The level root must be destroyed when the fall ends.
		Assert.False(level);
		Assert.True((Saved().defeatedBosses & Boss.GuerickesOrb) != 0);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
	}

	[Fact]
	public void FakeKingsSecuritySystemAppearsDeflectsTheStaffBeamAndDropsTheFloor()
	{
		SavedGame.NewGame(1);
		Ground(new Vector3(0, -0.5f, 0), new Vector3(60, 1, 4));
		var level = Level();
		// A trigger area under the level whose PBInvoke calls KingFakeSecSys.Appear.
		var o = Trigger(level, "FakeKing", new Vector3(0, 1, 0), typeof(PBTriggerArea), typeof(PBInvoke), typeof(AudioSourcePool), typeof(KingFakeSecSys));
		((BoxCollider)o.collider).size = new Vector3(20, 4, 4);
		Invokes(o, "KingFakeSecSys", "Appear");
		var king = o.GetComponent<KingFakeSecSys>();
		var detector = Trigger(o, "ForwardDetector", new Vector3(-1, 0, 0), typeof(KingBoxDetector));
		detector.GetComponent<KingBoxDetector>().fakeKing = king;
		king.forwardDetector = detector.transform;
		// Three floor pieces at x = 8, 9 and 10, kinematic until released.
		king.sortedFloorPieces = new Rigidbody[3];
		for (int i = 0; i < 3; i++)
			king.sortedFloorPieces[i] = Sub(level, "FloorPiece" + i, new Vector3(8 + i, 3, 0), typeof(BoxCollider), typeof(Rigidbody)).rigidbody;
		Wire(king);
		level.SetActive(true);
		Engine.Seconds(0.5f);
		// The detector stays inactive until the king has appeared.
		Assert.False(detector.activeSelf);
		Assert.True(king.sortedFloorPieces[0].isKinematic);

		var player = SpawnPlayer(new Vector3(-8, 0.76f, 0));
		Assert.Equal("TeleportIn", king.sprite.GetCurrentAnimation().name);
		Assert.True(Until(() => detector.activeSelf, 2));
		var staff = Make("Staff", detector.transform.position, new Vector3(0.4f, 0.4f, 1), true, typeof(StaffChargeHand));
		Engine.Frames(3);
		Assert.True(Field<bool>(king, "beamUpdate"));
		Assert.NotNull(GameObject.Find("BeamParent"));
		// Taking the staff away ends the beam and the deflect.
		UnityEngine.Object.Destroy(staff);
		Engine.Frames(3);
		Assert.Equal("DeflectEnd", king.sprite.GetCurrentAnimation().name);
		Assert.False(Field<bool>(king, "beamUpdate"));

		// Walking the player closer sets off the floor release.
		player.transform.position = new Vector3(-3, 0.76f, 0);
		Engine.Frames(2);
		Assert.Equal("FakeKingReleaseFloor", king.sprite.GetCurrentAnimation().name);
		Engine.Seconds(1);
		Assert.True(king.sortedFloorPieces[2].transform.position.y < 3 && !king.sortedFloorPieces[2].isKinematic);
		Engine.Seconds(3);
		Assert.Equal("TeleportOut", king.sprite.GetCurrentAnimation().name);
	}

	[Fact]
	public void KingFightStartsOnItsTriggerTheCrownBeamsAndHandsOverAndTheKingDiesAfterThreeBackHitsOnHisBubble()
	{
		Ground(new Vector3(0, -0.5f, 0), new Vector3(60, 1, 4));
		var level = Level();
		// A trigger at the player's spawn point manages the fight.
		var manager = Trigger(level, "Manager", new Vector3(-8, 1, 0), typeof(KingBossFightManager)).GetComponent<KingBossFightManager>();
		var throne = Sub(level, "Throne", new Vector3(0, 5, 0), typeof(AudioSourcePool), typeof(Throne)).GetComponent<Throne>();
		var crown = Sub(level, "Crown", new Vector3(0, 5, 0), typeof(Animation), typeof(AudioSourcePool), typeof(Crown)).GetComponent<Crown>();
		var king = Sub(level, "King", new Vector3(6, 1, 0), typeof(AudioSourcePool), typeof(King)).GetComponent<King>();
		king.backDetector = Trigger(king.gameObject, "BackDetector", new Vector3(1, 0, 0), typeof(KingBoxDetector)).GetComponent<KingBoxDetector>();
		king.backDetector.isBackBox = true;
		king.backDetector.king = king;
		var bubble = Engine.Prefab("Bubble", typeof(SphereCollider), typeof(Rigidbody), typeof(KingAntiEscapeBubble)).GetComponent<KingAntiEscapeBubble>();
		bubble.allSprites = new[] { bubble.gameObject.AddComponent<exSpriteAnimation>() };
		bubble.containmentCollider = bubble.collider;
		bubble.bubbleHeatField = bubble.bubbleHighLight = Engine.Prefab("Heat");
		king.bubblePrefab = bubble.gameObject;
		// When the king dies, this element activates the DroppedCrown object.
		var dead = Sub(level, "OnKingDead", Vector3.zero, typeof(PBTriggerBossElement), typeof(PBActivator)).GetComponent<PBTriggerBossElement>();
		dead.condition = PBTriggerBossElement.TriggerCondition.KingDead;
		dead.GetComponent<PBActivator>().remoteTarget = Sub(level, "DroppedCrown", Vector3.zero);
		// Kept inactive until the king dies.
		dead.GetComponent<PBActivator>().remoteTarget.SetActive(false);
		manager.bossFightElements = new KingBossElement[] { throne, crown, king, dead };
		throne.crown = crown;
		throne.king = king;
		crown.throne = throne;
		foreach (var c in new Component[] { manager, throne, crown, king }) Wire(c);
		level.SetActive(true);
		// Called directly.
		manager.OnSceneInit();
		Engine.Seconds(0.5f);
		Assert.Equal(Crown.State.Off, Field<Crown.State>(crown, "state"));

		var player = SpawnPlayer(new Vector3(-8, 0.76f, 0));
		Assert.Equal("NoticePlayer", throne.sprite.GetCurrentAnimation().name);
		Assert.True(Until(() => Field<Crown.State>(crown, "state") == Crown.State.FirstAttackCycle, 5));
		for (int shot = 0; shot < 3; shot++)
		{
			Assert.True(Until(() => Field<bool>(crown, "satBeaming"), 5));
			// While beaming, the crown sits within 0.1 of the player on x.
			Assert.True(Mathf.Abs(crown.transform.position.x - player.transform.position.x) < 0.1f);
			// The event the beam clip would send.
			crown.SendMessage("BeamOn");
			Engine.Seconds(0.6f);
		}
		Assert.True(Until(() => Field<Crown.State>(crown, "state") == Crown.State.SwipeBeam, 5));
		crown.SendMessage("SwipeBeamOff");
		Assert.True(Until(() => king.sprite.GetCurrentAnimation() != null && king.sprite.GetCurrentAnimation().name == "CrownRotating", 8));
		// ResetFight is called before the back hits.
		manager.ResetFight();

		var staff = Hand(typeof(StaffChargeHand));
		for (int lives = 2; lives >= 0; lives--)
		{
			king.PrepareChargeAttack(1);
			// Compares the enum's underlying values, so any state declared at or before
			// ChargingEnding passes.
			Assert.True(Until(() => Field<King.State>(king, "currentState") <= King.State.ChargingEnding, 8), "charging at " + lives);
			staff.transform.position = king.backDetector.transform.position;
			Assert.True(Until(() => king.sprite.GetCurrentAnimation() != null && king.sprite.GetCurrentAnimation().name == "KingHurt", 1));
			staff.transform.position = new Vector3(20, 20, 0);
			Assert.True(Until(() => Field<King.State>(king, "currentState") == King.State.BubbleStart, 8), "bubble at " + lives);
			// The event the bubble clip would send; a back hit after it must take a life within
			// one second.
			king.SendMessage("SpawnBubble");
			staff.transform.position = king.backDetector.transform.position;
			Assert.True(Until(() => king.livesLeft == lives, 1));
			staff.transform.position = new Vector3(20, 20, 0);
			Engine.Seconds(4);
		}
		Assert.False(king.mainCol.enabled);
		// The king's death made the dropped crown active.
		Assert.True(dead.GetComponent<PBActivator>().remoteTarget.activeSelf);
	}
}
