using System;
using UnityEngine;

/// <summary>
/// The start: loads the Loading scene, prints its progress until the main scene is up, then reads
/// one command a line from standard input and prints the screen after each.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Host.Start();
		string shown = null;
		while (Engine.SceneName == "Loading")
		{
			Engine.Frame();
			GameObject progress = GameObject.Find("Loading/ProgressText");
			string text = progress ? progress.GetComponent<UnityEngine.UI.Text>().text : null;
			if (text != null && text != shown)
				Console.WriteLine("Loading: " + (shown = text));
		}
		Host.Settle();
		Console.WriteLine(Host.Screen());
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Host.Execute(line, Console.WriteLine))
				break;
		}
		PlayerPrefs.Save();
	}
}
