using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh for each test, from the Loading scene that example/ builds, with its own
/// data folder and every static of the game and the engine set back to its start.
/// </summary>
public abstract class Play : IDisposable
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> logs = new List<string>();
	TcpListener server;

	protected Play()
	{
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Environment.SetEnvironmentVariable("http_proxy", null);
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Application.logMessageReceived += OnLog;
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		logs.Add(condition);
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		if (server != null)
			server.Stop();
		Engine.Reset();
	}

	/// <summary>Every static of the game and the engine back to its start: type initializers run again.</summary>
	protected static void ResetStatics()
	{
		foreach (Type t in typeof(GamePlay).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters)
				continue;
			if (t.TypeInitializer != null)
				t.TypeInitializer.Invoke(null, null);
			else
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		}
	}

	/// <summary>Starts the game and runs it until the main menu is up.</summary>
	protected void Start()
	{
		ResetStatics();
		Engine.Reset();
		Host.Start();
		for (int i = 0; i < 100 && Engine.SceneName != "MainScene"; i++)
			Engine.Frame();
		Host.Settle();
	}

	/// <summary>A connectivity server on this machine that answers every request; http_proxy points at it.</summary>
	protected void Online()
	{
		server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		TcpListener listener = server;
		new Thread(() =>
		{
			try
			{
				while (true)
					using (TcpClient client = listener.AcceptTcpClient())
					{
						NetworkStream stream = client.GetStream();
						var request = new StringBuilder();
						var buffer = new byte[4096];
						int read;
						while (!request.ToString().Contains("\r\n\r\n") && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
							request.Append(Encoding.ASCII.GetString(buffer, 0, read));
						byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
						stream.Write(answer, 0, answer.Length);
					}
			}
			catch (SocketException)
			{
			}
		}) { IsBackground = true }.Start();
	}

	protected static GameObject Find(string nameOrLabel)
	{
		return Host.Find(nameOrLabel);
	}

	/// <summary>Clicks the object with that name or label and lets the game settle, as the host does.</summary>
	protected static void Click(string nameOrLabel)
	{
		Assert.True(Engine.Click(Find(nameOrLabel)), "could not click " + nameOrLabel);
		Host.Settle();
	}

	protected static void Back()
	{
		Engine.PressBack();
		Host.Settle();
	}

	protected static string Top { get { return Router.GetCurrentRoute().name; } }

	/// <summary>The text of the topmost active Text object of that name.</summary>
	protected static string TextOf(string name)
	{
		return Engine.ActiveObjects().Last(go => go.name == name && go.GetComponent<Text>() != null).GetComponent<Text>().text;
	}

	protected static T Component<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>The letters on the field, in the order they were put there.</summary>
	protected static List<string> Letters()
	{
		return Engine.ActiveObjects().Where(go => go.name == "Letter").Select(go => go.GetComponent<Text>().text).ToList();
	}

	protected static string Word()
	{
		return string.Concat(Letters());
	}

	protected static void Spell(string word)
	{
		foreach (char c in word)
			Click(c.ToString());
	}

	/// <summary>Opens a level from the levels screen.</summary>
	protected static void StartLevel(int level)
	{
		Click("PlayButton");
		Click(level.ToString());
		Assert.Equal("GamePlay", Top);
	}

	/// <summary>Finds every word of the level in turn, then waits for the result screen.</summary>
	protected static void PlayThrough()
	{
		while (Top == "GamePlay" && Letters().Count > 0)
			Spell(Word());
		Host.Run(1);
		Host.Settle();
		Assert.Equal("LevelPassed", Top);
	}

	protected static Color32 ResultColor()
	{
		return GameObject.Find("Canvas/Pages/GamePlay/ResultPanel").GetComponent<Image>().color;
	}

	protected static T Private<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}
}
