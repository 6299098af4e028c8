// The host's part of a level load: what a level scene and the Player prefab would hold, built plainly
// (scenes and prefabs are not written). Tests build the Player and levels the same way.
using System;
using UnityEngine;

public static class HostLevel
{
	// The Player prefab (an inactive hierarchy outside the scene): the components and children that
	// Player.Awake, PlayerInputController, ContactAwareBody, the hands, Zap, Glove and SuitRim look up.
	public static Player BuildPlayerPrefab()
	{
		var o = new GameObject("Player");
		o.SetActive(false);
		o.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1.5f, 1);
		var body = o.AddComponent<Rigidbody>();
		body.useGravity = false;   // Player adds its own gravity
		body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		foreach (var t in new[] { typeof(Attractor), typeof(AudioSourcePool), typeof(ChargeSoundEmitter), typeof(ContactAwareBody), typeof(PlayerInputController), typeof(MagneticBuffer) })
			o.AddComponent(t);
		Child(o, "AnimationHandler", Vector3.zero, typeof(AnimationHandler), typeof(MeshRenderer), typeof(exSprite), typeof(exSpriteAnimation));
		Child(o, "Zap", Vector3.zero, typeof(Zap), typeof(MeshRenderer), typeof(exSprite), typeof(exSpriteAnimation));
		Child(o, "Glove", Vector3.zero, typeof(Glove), typeof(MeshRenderer), typeof(exSprite), typeof(exSpriteAnimation));
		Child(o, "SuitRim", Vector3.zero, typeof(SuitRim), typeof(MeshRenderer), typeof(exSprite), typeof(exSpriteAnimation));
		Hand(o, "UpHand", typeof(UpHand), new Vector3(0, 0.9f, 0), new Vector3(0.6f, 0.4f, 1));
		Hand(o, "ForwardHand", typeof(ForwardHand), new Vector3(0.45f, 0, 0), new Vector3(0.4f, 0.6f, 1));
		Hand(o, "DownHand", typeof(DownHand), new Vector3(0, -0.9f, 0), new Vector3(0.6f, 0.4f, 1));
		Hand(o, "GrabHand", typeof(GrabHand), new Vector3(0.3f, 0.7f, 0), new Vector3(0.2f, 0.2f, 1));
		var proximity = Child(o, "AttractorProximity", Vector3.zero);
		var reach = proximity.AddComponent<BoxCollider>();
		reach.size = new Vector3(4, 4, 1);
		reach.isTrigger = true;
		var suit = o.GetComponent<Attractor>();   // neutral and circular until the suit charges it
		suit.charge = Charge.Neutral;
		suit.strength = 1;
		suit.fieldShape = FieldShape.Circular;
		suit.proximity = proximity.AddComponent<AttractorProximity>();
		var player = o.AddComponent<Player>();
		player.wooshCurve = AnimationCurve.Linear(4, 0, 20, 1);
		player.wooshCurveNoHood = AnimationCurve.Linear(4, 0, 20, 1);
		player.blink = Engine.Prefab("Blink", typeof(MeshRenderer), typeof(exSprite), typeof(exSpriteAnimation));
		Engine.Prefab(o);
		o.SetActive(true);
		return player;
	}

	// A level named after its scene: the root with Scene, its SceneArea, a Checkpoint whose target is
	// the Player prefab of GameConfig, and a floor whose top is at y 0.
	public static Scene BuildLevel(string name)
	{
		var root = new GameObject(name);
		root.SetActive(false);
		var scene = root.AddComponent<Scene>();
		Box<SceneArea>(root, "SceneArea", new Vector3(0, 5, 0), new Vector3(60, 30, 10), true);
		var checkpoint = Box<Checkpoint>(root, "Checkpoint", new Vector3(0, 1, 0), new Vector3(2, 2, 10), true);
		checkpoint.target = GameConfig.config.player;
		scene.checkpoints = new[] { checkpoint };
		Box<BoxCollider>(root, "Floor", new Vector3(0, -0.5f, 0), new Vector3(60, 1, 10), false);
		root.SetActive(true);
		return scene;
	}

	// The credits, "999EndCredits" (loaded in place of the game, no level or Player in it): EndGame, which
	// waits for a key, and the credits' texts.
	public static void BuildCredits()
	{
		new GameObject("EndGame", typeof(EndGame));
		foreach (T.EndCreditsTranslation.ECRef text in Enum.GetValues(typeof(T.EndCreditsTranslation.ECRef)))
		{
			var t = new GameObject(text.ToString(), typeof(MeshRenderer), typeof(TextMesh)).AddComponent<TranslatorEndCredits>();
			t.text = text;
			t.mesh = t.GetComponent<TextMesh>();
		}
	}

	// The demo's end, "EndDemo" (loaded in place of the game): EndDemo with its texts, image, movie and light.
	public static void BuildEndDemo()
	{
		var end = new GameObject("EndDemo").AddComponent<EndDemo>();
		Func<string, Fade> fade = name => Child(end.gameObject, name, Vector3.zero, typeof(MeshRenderer), typeof(Fade)).GetComponent<Fade>();
		end.text1 = fade("Text1");
		end.text2 = fade("Text2");
		end.text3 = fade("Text3");
		end.text4 = fade("Text4");
		end.image = fade("Image");
		end.Movie = fade("Movie");
		end.sceneLight = Child(end.gameObject, "SceneLight", Vector3.zero);
		end.sceneLight.SetActive(false);
	}

	static GameObject Child(GameObject parent, string name, Vector3 at, params Type[] components)
	{
		var c = new GameObject(name);
		c.transform.parent = parent.transform;   // under an inactive root: nothing wakes yet
		c.transform.localPosition = at;
		foreach (var t in components) c.AddComponent(t);
		return c;
	}

	// A hand on the hands' layer (8, which the blink's and the staff's rays pass); a punching hand's
	// collider stays closed until a punch opens it.
	static void Hand(GameObject parent, string name, Type hand, Vector3 at, Vector3 size)
	{
		var c = Child(parent, name, at);
		c.layer = 8;
		var box = c.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		box.enabled = hand == typeof(GrabHand);
		c.AddComponent(hand);
	}

	static T Box<T>(GameObject parent, string name, Vector3 at, Vector3 size, bool trigger) where T : Component
	{
		var c = Child(parent, name, at);
		var box = c.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return c.GetComponent<T>() ?? c.AddComponent<T>();
	}
}
