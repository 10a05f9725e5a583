// Stand-in for the Reporter in-game log viewer: keeps the recent log lines and draws them with
// GUI.Label in OnGUIDraw.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public int maxLines = 5;
	readonly List<string> lines = new List<string>();

	void Awake()
	{
		Application.logMessageReceived += OnLog;
	}

	void OnDestroy()
	{
		Application.logMessageReceived -= OnLog;
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		lines.Add("[" + type + "] " + condition.Split('\n')[0]);
		if (lines.Count > maxLines)
			lines.RemoveAt(0);
	}

	public void OnGUIDraw()
	{
		for (int i = 0; i < lines.Count; i++)
			GUI.Label(new Rect(0, 40 + 30 * i, Screen.width, 30), lines[i], new GUIStyle());
	}
}
