using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: starts the game from the Loading scene, runs frames on game time, turns typed
/// commands into input and prints what is on screen.
/// </summary>
public static class Host
{
	static readonly List<string> log = new List<string>();
	static bool listening;

	public static void Start()
	{
		Scenes.Register();
		if (!listening)
			Application.logMessageReceived += (condition, stackTrace, type) => log.Add("[" + type + "] " + condition.Split('\n')[0]);
		listening = true;
		log.Clear();
		Engine.LoadScene("Loading");
	}

	/// <summary>Runs frames for the given game time.</summary>
	public static void Run(float seconds)
	{
		float end = Time.time + seconds;
		while (Time.time < end - 1e-4f && !Engine.QuitRequested)
			Engine.Frame();
	}

	/// <summary>
	/// Half a second of game time, then on while input is blocked or a request is out, until input
	/// has stayed free for a few frames (a slide starts on the frame after its request).
	/// </summary>
	public static void Settle()
	{
		Run(0.5f);
		for (int guard = 0, free = 0; guard < 6000 && free < 3 && !Engine.QuitRequested; guard++)
		{
			free = Engine.InputEnabled && !Engine.RequestsPending ? free + 1 : 0;
			if (Engine.RequestsPending)
				Thread.Sleep(5);
			Engine.Frame();
		}
	}

	/// <summary>
	/// The topmost active object with this name or whose Text shows this label; while a dialog is on
	/// top, its panel catches the pointer, so only its own objects can be hit.
	/// </summary>
	public static GameObject Find(string nameOrLabel)
	{
		Route top = Router.GetCurrentRoute();
		Transform dialog = top != null && top.type == RouteType.Dialog && top.uiObject ? top.uiObject.transform : null;
		return Engine.ActiveObjects().LastOrDefault(go => (dialog == null || go.transform == dialog || IsUnder(go.transform, dialog))
			&& (go.name == nameOrLabel || go.GetComponent<Text>() != null && go.GetComponent<Text>().text == nameOrLabel));
	}

	static bool IsUnder(Transform t, Transform ancestor)
	{
		for (t = t.parent; t != null; t = t.parent)
			if (t == ancestor)
				return true;
		return false;
	}

	/// <summary>Runs one typed command; false when the game should end.</summary>
	public static bool Execute(string line, Action<string> print)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "click":
				if (!Engine.Click(Find(arg)))
					print("(nothing to click: " + arg + ")");
				break;
			case "drag":
				int cut = arg.LastIndexOf(' ');
				float dx;
				if (cut < 0 || !float.TryParse(arg.Substring(cut + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out dx))
				{
					print("usage: drag <object name or label> <dx pixels>");
					return true;
				}
				if (!Engine.Drag(Find(arg.Substring(0, cut)), dx))
					print("(nothing to drag: " + arg.Substring(0, cut) + ")");
				break;
			case "back":
				Engine.PressBack();
				break;
			case "wait":
				float seconds;
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					Run(seconds);
				break;
			case "pause":
				Engine.ApplicationPause(true);
				break;
			case "resume":
				Engine.ApplicationPause(false);
				break;
			case "show":
				print(Screen());
				return true;
			case "quit":
				Application.Quit();
				return false;
			case "":
				return true;
			default:
				print("commands: click <name or label>, back, drag <name or label> <dx>, wait <seconds>, pause, resume, show, quit");
				return true;
		}
		Settle();
		print(Screen());
		return !Engine.QuitRequested;
	}

	/// <summary>The top route's name, each active Text, the last frame's GUI labels and the step's log lines.</summary>
	public static string Screen()
	{
		var s = new StringBuilder();
		Route top = Router.GetCurrentRoute();
		s.AppendLine("== " + (Engine.SceneName == "MainScene" && top != null ? top.name : Engine.SceneName) + " ==");
		foreach (GameObject go in Engine.ActiveObjects())
		{
			Text text = go.GetComponent<Text>();
			if (text != null)
				s.AppendLine(go.name + ": " + text.text.Replace("\r\n", "\n").Replace("\n", " / "));
		}
		foreach (string label in Engine.Labels)
			s.AppendLine("gui: " + label);
		foreach (string line in log)
			s.AppendLine("log: " + line);
		log.Clear();
		return s.ToString().TrimEnd();
	}
}
