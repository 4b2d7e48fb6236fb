// The host's start: runs the named scenes (MainMenuScene when none; the first loaded, the others
// added) frame by frame, fed by the input script on standard input, until the script ends.
// A line is "N [Button ...] [Axis=value ...]": hold those for N frames; "pads NAME ..." names
// plugged-in pads (named before the first frame line, the scenes see them as they load); "#" starts a
// comment.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		string[] lines = Console.In.ReadToEnd().Split('\n');
		int first = 0;
		while (first < lines.Length && (Words(lines[first]).FirstOrDefault() ?? "pads") == "pads")
			Play(lines[first++]);
		Load(args);
		foreach (string line in lines.Skip(first))
			Play(line);
	}

	public static void Load(params string[] scenes)
	{
		SceneManager.LoadScene(scenes.Length > 0 ? scenes[0] : "MainMenuScene");
		foreach (string scene in scenes.Skip(1))
			SceneManager.LoadScene(scene, LoadSceneMode.Additive);
	}

	static string[] Words(string line) => line.Split('#')[0].Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);

	/// <summary>Carries out one line of an input script.</summary>
	public static void Play(string line)
	{
		string[] words = Words(line);
		if (words.Length == 0)
			return;
		if (words[0] == "pads")
		{
			Engine.SetPads(words.Skip(1).ToArray());
			return;
		}
		Engine.SetInput(words.Skip(1).Where(w => !w.Contains('=')),
			words.Skip(1).Where(w => w.Contains('=')).ToDictionary(w => w.Split('=')[0], w => float.Parse(w.Split('=')[1], CultureInfo.InvariantCulture)));
		for (int i = int.Parse(words[0]); i > 0; i--)
			Engine.Step();
	}
}
