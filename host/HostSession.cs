// The host's frame loop and key feed. Key lines:
//   KEYCODE            pressed for one frame, released, then a quarter second runs
//   KEYCODE SECONDS    held for that long, then released, then a quarter second runs
//   wait SECONDS       frames run for that long
//   # ...              a comment
// It prints the selected menu element with its text whenever it changes, level loads, when the
// Player appears or reaches a checkpoint, and where the Player stands (with its animation) after each line.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class HostSession
{
	readonly Action<string> print;
	TeslaGUIElement selected;
	Player player;
	Checkpoint checkpoint;
	string shown;
	bool intro;

	// Boots the first scene from the current engine state.
	public HostSession(Action<string> print)
	{
		this.print = print;
		HostScene.Start(print);
		Run(0.1f);
	}

	public void Play(params string[] lines) { Play((IEnumerable<string>)lines); }
	public void Play(IEnumerable<string> lines)
	{
		foreach (var raw in lines)
		{
			var line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			print("> " + line);
			var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			float seconds = 0;
			KeyCode key;
			bool timed = parts.Length == 2 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
			if (parts[0] == "wait" && timed) Run(seconds);
			else if ((timed || parts.Length == 1) && !char.IsDigit(parts[0][0]) && Enum.TryParse(parts[0], true, out key))
			{
				Input.SetKey(key, true);
				Run(seconds);
				Input.SetKey(key, false);
				Run(0.25f);
			}
			else print("not a key line: " + line);
			ShowPlayer();
		}
	}

	// Frames for that long of real time (at least one), reporting changes after each.
	public void Run(float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds - 1e-4f;
		do { Engine.Frame(); Check(); } while (Time.realtimeSinceStartup < end);
	}

	void Check()
	{
		if (Intro.used && !intro) print("intro movie playing");
		intro = Intro.used;
		var now = HostScene.Selected;
		if ((object)now != selected)
		{
			selected = now;
			print(now ? "menu: " + now.name + " \"" + HostScene.Text(now) + "\"" : "menu closed");
		}
		if ((object)Player.player != player)
		{
			player = Player.player;
			checkpoint = null;
			if (player) print("Player appears at " + At(player));
			shown = player ? At(player) : null;
		}
		if (player && player.checkpoint != checkpoint)
		{
			checkpoint = player.checkpoint;
			if (checkpoint) print("Player at the checkpoint of " + checkpoint.GetSceneName() + ", saved");
		}
	}

	// After a line: where the Player stands, when it moved or plays another animation.
	void ShowPlayer()
	{
		if (!player) return;
		var now = At(player);
		if (now == shown || shown != null && shown.StartsWith(now + ",")) return;   // a clip that ended is no change
		shown = now;
		print("Player at " + now);
	}

	// Where the Player stands, and the animation it plays (if any).
	static string At(Player p)
	{
		var v = p.transform.position;
		var clip = p.GetComponentInChildren<AnimationHandler>().GetComponent<exSpriteAnimation>().GetCurrentAnimation();
		return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", v.x, v.y) + (clip != null ? ", " + clip.name : "");
	}
}
