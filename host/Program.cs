// The start: boots the first scene, "100 Menu Cutscene", and plays it from keys read one a line on
// standard input (see HostSession). An argument names the folder for saves and settings; without
// one a fresh temporary folder is used.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Application.persistentDataPath = args.Length > 0 ? args[0] : Directory.CreateTempSubdirectory("host").FullName;
		Console.WriteLine("saves and settings in " + Application.persistentDataPath);
		Engine.log = Console.WriteLine;
		var lines = new List<string>();
		for (string line; (line = Console.In.ReadLine()) != null; ) lines.Add(line);
		var session = new HostSession(Console.WriteLine);
		session.Play(lines);
		session.Run(1);
	}
}
