/*
 * Serializable named group holding scene names and scene paths in two lists, plus an open flag.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SceneList
{
	public string name;
	public List<string> scenes;
	public List<string> scene_paths;
	public bool open;
	
	public SceneList(string s) {
		scenes = new List<string>();
		scene_paths = new List<string>();
		name = s;
	}
}
