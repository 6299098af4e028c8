// Stand-in for ex2D's exSpriteAnimation (the ex2D sprite plug-in): plays exSpriteAnimClips on the exSprite of
// its object. Clips, frames, timing and events are real; nothing is drawn. A name with no clip is missing art: it
// gets a blank placeholder clip (one blank frame of one second) so that its length and frames can still be read.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class exSpriteAnimation : MonoBehaviour
{
	public exSpriteAnimClip defaultAnimation;

	public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();

	public bool playAutomatically = true;

	[NonSerialized]
	Dictionary<string, exSpriteAnimState> states;

	[NonSerialized]
	exSpriteAnimState current;

	[NonSerialized]
	int currentFrame = -1;

	[NonSerialized]
	bool paused;

	[NonSerialized]
	bool played;

	[NonSerialized]
	bool defaultSpriteKept;

	[NonSerialized]
	exAtlas defaultAtlas;

	[NonSerialized]
	int defaultIndex;

	// Plays the default clip from the start: in Awake when the object comes with its clips, else in Start
	// (an object put together after it came alive) unless something was played meanwhile.
	public void Awake()
	{
		if (playAutomatically && defaultAnimation != null) PlayDefault();
	}

	public void Start()
	{
		if (!played && playAutomatically && defaultAnimation != null) PlayDefault();
	}

	// The state of the named clip (the default clip or one in animations), made on first use.
	public exSpriteAnimState GetAnimation(string name)
	{
		if (states == null) states = new Dictionary<string, exSpriteAnimState>();
		exSpriteAnimState state;
		if (states.TryGetValue(name, out state)) return state;
		exSpriteAnimClip clip = defaultAnimation != null && defaultAnimation.name == name ? defaultAnimation : animations.Find(c => c != null && c.name == name);
		state = new exSpriteAnimState(clip != null ? clip : Placeholder(name));
		states[name] = state;
		return state;
	}

	static exSpriteAnimClip Placeholder(string name)
	{
		exAtlas atlas = ScriptableObject.CreateInstance<exAtlas>();
		atlas.name = name;
		atlas.elements = new exAtlas.Element[] { new exAtlas.Element() };
		exSpriteAnimClip clip = ScriptableObject.CreateInstance<exSpriteAnimClip>();
		clip.name = name;
		clip.frameInfos.Add(new exSpriteAnimClip.FrameInfo { atlas = atlas, index = 0, length = 1f });
		return clip;
	}

	public exSpriteAnimState GetCurrentAnimation()
	{
		return current;
	}

	public exSpriteAnimClip.FrameInfo GetCurFrameInfo()
	{
		if (current == null || currentFrame < 0 || currentFrame >= current.clip.frameInfos.Count) return null;
		return current.clip.frameInfos[currentFrame];
	}

	public bool IsPlaying(string name)
	{
		return current != null && (string.IsNullOrEmpty(name) || current.name == name);
	}

	public void Play(string name)
	{
		Play(name, 0f);
	}

	public void Play(string name, int frame)
	{
		exSpriteAnimState state = GetAnimation(name);
		Play(name, state.FrameStart(frame));
	}

	public void Play(string name, float time)
	{
		exSpriteAnimState state = GetAnimation(name);
		current = state;
		paused = false;
		played = true;
		state.time = time;
		ShowFrame(state.FrameAt(state.clip.WrapSeconds(time, state.wrapMode)));
	}

	public void PlayDefault()
	{
		if (defaultAnimation != null) Play(defaultAnimation.name);
	}

	public void Stop()
	{
		if (current != null) current.time = 0f;
		current = null;
		currentFrame = -1;
		paused = false;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	// Shows the given frame of the named clip and makes it the current one; playing or paused stays as it was.
	public void SetFrame(string name, int frame)
	{
		exSpriteAnimState state = GetAnimation(name);
		if (frame < 0 || frame >= state.clip.frameInfos.Count) return;
		current = state;
		state.time = state.FrameStart(frame);
		ShowFrame(frame);
	}

	public void SetDefaultSprite()
	{
		exSprite sprite = GetComponent<exSprite>();
		if (sprite != null && defaultSpriteKept) sprite.SetSprite(defaultAtlas, defaultIndex);
	}

	public void AddAnimations(List<exSpriteAnimClip> clips)
	{
		foreach (exSpriteAnimClip clip in clips)
		{
			if (clip == null) continue;
			animations.Add(clip);
			if (states != null) states.Remove(clip.name);
		}
	}

	// Forgets every clip (the default one too when removeDefault); whatever was playing stops.
	public void RemoveAllAnimations(bool removeDefault)
	{
		Stop();
		animations.Clear();
		states = null;
		if (removeDefault) defaultAnimation = null;
	}

	// Moves the current clip on by the frame's time. A clip that plays once stops at its end, and then
	// the default clip starts again if it plays automatically.
	public void Update()
	{
		if (current == null || paused) return;
		exSpriteAnimState state = current;
		float rate = state.speed * state.clip.speed;
		float before = state.time;
		state.time += Time.deltaTime * rate;
		TriggerEvents(state, before, state.time);
		if (current != state) return;
		bool once = state.wrapMode != WrapMode.Loop && state.wrapMode != WrapMode.PingPong && state.wrapMode != WrapMode.ClampForever;
		if (once && (rate >= 0f ? state.time >= state.length : state.time <= 0f))
		{
			ShowFrame(rate >= 0f ? state.frameTimes.Count - 1 : 0);
			Stop();
			if (playAutomatically && defaultAnimation != null && state.clip != defaultAnimation) PlayDefault();
			return;
		}
		ShowFrame(state.FrameAt(state.clip.WrapSeconds(state.time, state.wrapMode)));
	}

	// Sends the clip's events whose time playback passed going forward from `from` to `to` (every lap of a looping clip).
	void TriggerEvents(exSpriteAnimState state, float from, float to)
	{
		float length = state.clip.length;
		if (to <= from || length <= 0f) return;
		foreach (exSpriteAnimClip.EventInfo e in state.clip.eventInfos.ToArray())
		{
			float t = state.wrapMode == WrapMode.Loop ? e.time + Mathf.Ceil((from - e.time) / length) * length : e.time;
			if (t >= from && t < to) SendMessage(e.methodName, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Shows the frame on the object's exSprite; the sprite it had before any animation is kept for SetDefaultSprite.
	void ShowFrame(int frame)
	{
		currentFrame = frame;
		exSprite sprite = GetComponent<exSprite>();
		if (sprite != null && current != null && frame >= 0 && frame < current.clip.frameInfos.Count)
		{
			if (!defaultSpriteKept)
			{
				defaultAtlas = sprite.atlas;
				defaultIndex = sprite.index;
				defaultSpriteKept = true;
			}
			exSpriteAnimClip.FrameInfo info = current.clip.frameInfos[frame];
			sprite.SetSprite(info.atlas, info.index);
		}
	}
}
