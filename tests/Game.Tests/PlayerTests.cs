using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// The player's abilities, with the Player prefab and the level as the host builds them, driven by the keys of
// TeslagradInput's bindings (issue 9).
public class PlayerTests
{
	readonly List<string> log = new List<string>();
	readonly Scene level;
	readonly ITestOutputHelper output;

	public PlayerTests(ITestOutputHelper output)
	{
		this.output = output;
		Engine.Reset();
		Time.fixedDeltaTime = 1f / 150;   // the step the Player is tuned for (climbDrag 45 = 6750 and maxClimbForce 190 = 28500 times it)
		Engine.frameDelta = Time.fixedDeltaTime;
		Engine.log = log.Add;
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

	// ---- what the level holds ----

	static GameObject Obj(string name, Vector3 at, Transform parent, params Type[] components)
	{
		var o = new GameObject(name);
		o.SetActive(false);
		o.transform.parent = parent;
		o.transform.position = at;
		foreach (var t in components) o.AddComponent(t);
		return o;
	}
	T Box<T>(string name, Vector3 at, Vector3 size, bool trigger = false) where T : Component
	{
		var o = Obj(name, at, level.transform, typeof(BoxCollider));
		o.GetComponent<BoxCollider>().size = size;
		o.GetComponent<BoxCollider>().isTrigger = trigger;
		return o.GetComponent<T>() ?? o.AddComponent<T>();
	}
	static T Live<T>(T c) where T : Component { c.gameObject.SetActive(true); return c; }

	// The Player as JumpIntoGameMode makes it at the level's checkpoint (feet on the floor at x), past its
	// one second of blocked input.
	Player Spawn(float x = 0)
	{
		var p = (Player)UnityEngine.Object.Instantiate(level.checkpoints[0].target, new Vector3(x, 0.75f, 0), Quaternion.identity);
		Player.SetAnimations(PlayerAnimationsConfig.config.noEquipmentAnimations, new List<exSpriteAnimClip>());
		p.RestartIdleAnimation();
		Engine.Seconds(1.1f);
		return p;
	}

	static void Hold(KeyCode key, float seconds)
	{
		Input.SetKey(key, true);
		Engine.Seconds(seconds);
		Input.SetKey(key, false);
		Engine.Frame();
	}

	void Show(string what, Player p)
	{
		if (!p) { output.WriteLine(what + " gone dying " + p.IsDying() + " " + p.localTransform.position); foreach (var l in log.Distinct()) output.WriteLine(l.Length > 300 ? l.Substring(0, 300) : l); return; }
		output.WriteLine(what + " " + p.transform.position.ToString("F2") + " v " + p.rigidbody.velocity.ToString("F2") + " grounded " + p.Grounded() + " kin " + p.rigidbody.isKinematic);
	}

	// A clip of the player's art: one frame of that many seconds whose sprite is a player-sized rectangle centred
	// at `center` from the player's origin (the atlas element's trimmed rectangle in a 10x10 image, scale 1).
	static exSpriteAnimClip Clip(string name, float seconds, Vector2 center)
	{
		var atlas = ScriptableObject.CreateInstance<exAtlas>();
		atlas.elements = new[] { new exAtlas.Element { originalWidth = 10, originalHeight = 10, trimRect = new Rect(center.x + 4.75f, 4.25f - center.y, 0.5f, 1.5f) } };
		var clip = ScriptableObject.CreateInstance<exSpriteAnimClip>();
		clip.name = name;
		clip.frameInfos.Add(new exSpriteAnimClip.FrameInfo { atlas = atlas, index = 0, length = seconds });
		return clip;
	}

	[Fact]
	public void Explore()
	{
		var pa = level.checkpoints[0].target.GetComponent<Attractor>();
		pa.strength = 1; pa.fieldShape = FieldShape.Circular; pa.charge = Charge.Neutral;
		var ceiling = Box<BoxCollider>("Ceiling", new Vector3(3.3f, 2.5f, 0), new Vector3(1, 1, 10));
		ceiling.transform.localScale = new Vector3(10, 1, 1);
		var prox = Box<AttractorProximity>("Reach", new Vector3(3.3f, 2, 0), new Vector3(1.2f, 5, 10), true);
		prox.transform.parent = ceiling.transform;
		Live(prox); Live(ceiling); ceiling.gameObject.SetActive(false);
		var magnet = ceiling.gameObject.AddComponent<Attractor>();
		magnet.charge = Charge.Negative; magnet.strength = 3; magnet.fieldShape = FieldShape.Square; magnet.proximity = prox;
		Live(magnet);
		var p = Spawn();
		p.haveSuit = true;
		Show("spawned", p);
		Hold(KeyCode.DownArrow, 0.05f);
		Input.SetKey(KeyCode.RightArrow, true);
		var fsum = typeof(Attractor).GetField("centeredForcesSum", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		for (int i = 0; i < 40; i++) { Engine.Frame(); Show("f " + fsum.GetValue(p.GetComponent<Attractor>()), p); }
		output.WriteLine("V " + MathOfMagnets.AttractionOfBody(magnet.transform.position, p.transform.position, magnet.size) + " " + magnet.size + " " + MathOfMagnets.StrongestAttractionStrengthNearBody(magnet.size, pa.size) + " " + p.GetComponent<Attractor>().size);
		Physics.gravity = Vector3.zero; p.gravity = Vector3.zero; magnet.strength = 0.0001f;
		for (int i = 0; i < 10; i++) { Engine.Frame(); Show("g ", p); }
		for (int i = 0; i < 10; i++) { Engine.Seconds(0.1f); Show("-> " + p.GetComponent<Attractor>().charge + p.GetComponent<Attractor>().enabled, p); }
		Input.SetKey(KeyCode.D, true);
		for (int i = 0; i < 10; i++) { Engine.Seconds(0.1f); Show("D-> " + p.GetComponent<Attractor>().charge + p.GetComponent<Attractor>().enabled + p.transform.GetComponentInChildren<AnimationHandler>().GetComponent<exSpriteAnimation>().GetCurrentAnimation()?.name, p); }
		Input.SetKey(KeyCode.RightArrow, false);
		Input.SetKey(KeyCode.D, false);
		for (int i = 0; i < 5; i++) { Engine.Seconds(0.1f); Show("off " + p.GetComponent<Attractor>().charge + p.GetComponent<Attractor>().enabled, p); }
		foreach (var l in log.Distinct()) output.WriteLine(l.Length > 300 ? l.Substring(0, 300) : l);
	}
}
