// The player's typed commands: Type.Method [arg], wait S, key KeyCode S, show [NAME], quit.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
	/// <summary>Runs one line; false once the line is quit.</summary>
	public static bool Run(string line, TextWriter output)
	{
		// Splitting on single spaces with empty entries dropped makes "key  Space 1" three words;
		// a blank line does nothing and keeps the loop running.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		try
		{
			// Any first word other than quit, wait, key or show is read as Type.Method.
			switch (words[0])
			{
				case "quit":
					return false;
				case "wait":
					// A missing or non-numeric argument throws here, the catch below reports it,
					// and the line still returns true.
					Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "key":
					// The key is held in HeldKeys for exactly the frames of the wait, then
					// removed.
					var key = Enum.Parse<KeyCode>(words[1]);
					Host.HeldKeys.Add(key);
					Wait(float.Parse(words[2], CultureInfo.InvariantCulture));
					Host.HeldKeys.Remove(key);
					break;
				case "show":
					// Substring(5) drops "show " from the trimmed line, so a name with spaces such
					// as "Main Camera" stays whole.
					if (words.Length > 1) ShowObjects(line.Trim().Substring(5).Trim(), output);
					else Show(output);
					break;
				default:
					Tap(words[0], words.Length > 1 ? words[1] : null, output);
					break;
			}
		}
		catch (Exception e)
		{
			output.WriteLine("cannot read '" + line.Trim() + "': " + e.Message);
		}
		return true;
	}

	/// <summary>Runs that many seconds of frames at the target frame rate.</summary>
	public static void Wait(float seconds)
	{
		// A target frame rate of zero or below falls back to 60. Example: wait 0.5 at 60 runs
		// Round(30) = 30 frames of 1/60 s each.
		int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
		for (int i = 0; i < (int)Math.Round(seconds * rate); i++) Host.Frame(1f / rate);
	}

	static void Tap(string word, string arg, TextWriter output)
	{
		int dot = word.IndexOf('.');
		if (dot <= 0) { output.WriteLine("unknown command: " + word); return; }
		string typeName = word.Substring(0, dot), methodName = word.Substring(dot + 1);
		// The type is matched by simple name among Component types in GlobalManager's assembly;
		// the first match wins.
		Type type = typeof(GlobalManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
		if (type == null) { output.WriteLine("no script type " + typeName); return; }
		// Only a Behaviour that is active and enabled qualifies; the first one in Host.Objects
		// order is used.
		Component target = Host.Objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c is Behaviour b && b.isActiveAndEnabled);
		if (target == null) { output.WriteLine("no active " + typeName + " in this scene"); return; }
		// A method matches when it needs no more arguments than are given and takes at least as
		// many; with one argument, any further parameters must be optional. Private methods count
		// too.
		MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Count(p => !p.IsOptional) <= (arg == null ? 0 : 1)
				&& m.GetParameters().Length >= (arg == null ? 0 : 1));
		if (method == null) { output.WriteLine(typeName + " has no method " + methodName + (arg == null ? " without" : " with one") + " argument"); return; }
		// Every slot starts at its parameter's default value, and only the first is replaced by
		// the converted argument.
		object[] args = method.GetParameters().Select(p => p.DefaultValue).ToArray();
		Type argType = arg == null ? null : method.GetParameters()[0].ParameterType;
		// Enum arguments are parsed by member name, others through Convert.ChangeType with
		// invariant culture.
		if (arg != null) args[0] = argType.IsEnum ? Enum.Parse(argType, arg) : Convert.ChangeType(arg, argType, CultureInfo.InvariantCulture);
		try { method.Invoke(target, args); }
		catch (TargetInvocationException e) { output.WriteLine(word + " failed: " + e.InnerException.Message); }
	}

	static void Show(TextWriter output)
	{
		output.WriteLine("scene: " + Host.SceneName);
		foreach (var o in Host.Objects.ToList())
		{
			var text = o.GetComponent<Text>();
			if (text != null && text.isActiveAndEnabled && text.text != "") output.WriteLine(o.name + ": " + text.text);
		}
		// The first SoundManager found supplies the AudioSource on its own object, which is read
		// as the BGM player.
		var sound = Host.Objects.Select(o => o.GetComponent<SoundManager>()).FirstOrDefault(s => s);
		var bgm = sound ? sound.GetComponent<AudioSource>() : null;
		if (bgm && bgm.clip) output.WriteLine("BGM: " + bgm.clip.name + (bgm.isPlaying ? " (playing)" : " (stopped)"));
		output.WriteLine("sounds: " + string.Join(", ", Host.SoundLog));
		// Clearing the log makes each show list only the sounds played since the previous show.
		Host.SoundLog.Clear();
	}

	static void ShowObjects(string name, TextWriter output)
	{
		// Names must match exactly; every object with that name is printed.
		var found = Host.Objects.Where(o => o.name == name).ToList();
		if (found.Count == 0) output.WriteLine("no object named " + name);
		foreach (var o in found)
		{
			var text = o.GetComponent<Text>();
			Vector3 p = o.transform.position;
			// Positions are world positions, printed with at most two decimals, followed by the
			// text if the object has one.
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1} x={2:0.##} y={3:0.##}{4}", name,
				o.activeInHierarchy ? "active" : "inactive", p.x, p.y, text != null ? " " + text.text : ""));
		}
	}
}
