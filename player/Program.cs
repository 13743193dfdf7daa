// The console player: dotnet run --project player -- <keyscript> [maxFrames]
// Runs the game frame by frame with the keys of the script and prints the text it draws whenever
// that text changes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	// one line of the key script: hold these keys for that many frames
	struct Step
	{
		public int Frames;
		public List<KeyCode> Keys;
	}

	static List<Step> ReadScript(string path)
	{
		List<Step> steps = new List<Step>();
		foreach (string raw in File.ReadAllLines(path))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			steps.Add(new Step
			{
				Frames = int.Parse(parts[0]),
				Keys = parts.Skip(1).Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToList(),
			});
		}
		return steps;
	}

	// the labels as last rendered (Host.Rendered), then the GUI text
	static List<string> s_rendered = new List<string>();

	public static List<string> DrawnText()
	{
		List<string> lines = new List<string>(s_rendered);
		lines.AddRange(Host.GuiText.Select(OneLine));
		return lines;
	}

	// the active labels' text, a line per row (top to bottom, left to right)
	public static void Render()
	{
		s_rendered = Host.AllObjects()
			.Where(go => go.activeInHierarchy)
			.Select(go => go.GetComponent<UILabel>())
			.Where(l => l != null && l.enabled && !string.IsNullOrEmpty(l.text))
			.GroupBy(l => Math.Round(l.transform.position.y))
			.OrderByDescending(g => g.Key)
			.Select(g => string.Join("  ", g.OrderBy(l => l.transform.position.x).Select(l => OneLine(l.text))))
			.ToList();
	}

	static string OneLine(string s)
	{
		return s.Replace("\r", "").Replace("\n", " | ");
	}

	public static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.Error.WriteLine("usage: dotnet run --project player -- <keyscript> [maxFrames]");
			return 1;
		}
		List<Step> steps = ReadScript(args[0]);
		int maxFrames = args.Length > 1 ? int.Parse(args[1]) : steps.Sum(s => s.Frames);

		Boot.Start();
		List<string> last = new List<string>();
		int stepIndex = 0, leftInStep = 0;
		while (Host.FrameCount < maxFrames)
		{
			while (leftInStep <= 0)
			{
				Step step = stepIndex < steps.Count ? steps[stepIndex++] : new Step { Frames = 1, Keys = new List<KeyCode>() };
				Host.SetKeys(step.Keys);
				leftInStep = step.Frames;
			}
			leftInStep--;
			Host.RunFrame();
			List<string> text = DrawnText();
			if (!text.SequenceEqual(last))
			{
				Console.WriteLine("--- frame " + Host.FrameCount + " ---");
				text.ForEach(Console.WriteLine);
				last = text;
			}
		}
		return 0;
	}
}
