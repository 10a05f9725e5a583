// Stand-in for the Unity engine (UnityEngine): Application, Time, Input, Debug, PlayerPrefs, Resources,
// TextAsset, WWW, Screen, Handheld, the Android bridge and the enums the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum KeyCode { None, Escape }
	public enum SystemLanguage { English, Russian, Unknown }
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
	public enum TextAnchor { UpperLeft, MiddleCenter }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum TextureFormat { RGB24, RGBA32 }
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;
		public static int targetFrameRate = -1;

		/// <summary>A writable folder; GAME_DATA_DIR overrides it.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "word-game");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		/// <summary>The program's folder, where the build puts StreamingAssets and Resources.</summary>
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				// Only Russian or English comes out of LANG here, while Unity reports the device
				// language and can return Unknown or others.
				return lang.StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English;
			}
		}

		/// <summary>
		/// Fixed to LinuxPlayer, so Android and iPhone branches never run; Unity reports the
		/// running platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void OpenURL(string url)
		{
			// Only logs the address, where Unity opens it.
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.LoadSceneAsync(name);
		}

		internal static void RaiseLog(string message, LogType type)
		{
			if (logMessageReceived != null)
				logMessageReceived(message, "", type);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }

		internal static void Advance()
		{
			// A fixed step, not measured time as in Unity: 1/targetFrameRate, or 1/60 when no rate
			// is set; at 15 it is about 0.0667 s.
			deltaTime = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}

		internal static void Reset()
		{
			deltaTime = time = timeSinceLevelLoad = 0;
		}
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			// Only Escape can report a press, taken from Engine.escapeDown; Unity tracks every
			// key.
			return key == KeyCode.Escape && Engine.escapeDown;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }

		static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine("[" + type + "] " + text);
			Application.RaiseLog(text, type);
		}
	}

	/// <summary>Kept in PlayerPrefs.json under persistentDataPath; read again when that folder changes.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				string path = FilePath;
				if (values == null || loadedFrom != path)
				{
					loadedFrom = path;
					values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		internal static void Reload()
		{
			values = null;
		}

		static string Get(string key, char kind)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v = Get(key, 'f');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, 's') ?? defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = "s:" + value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		/// <summary>A TextAsset from Resources/path.txt next to the program; null when missing.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(Application.dataPath, "Resources", path + ".txt");
			// Only a TextAsset from a .txt file loads; any other type gives null, unlike Unity,
			// which loads other asset types.
			if (systemTypeInstance != typeof(TextAsset) || !File.Exists(file))
				return null;
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}
	}

	/// <summary>
	/// file:// and jar:file://apk!/assets/name (the APK's assets are StreamingAssets next to the
	/// program) are read at once; http(s) goes out through HttpClient with http_proxy/https_proxy.
	/// </summary>
	public class WWW
	{
		Task task;
		internal static int inFlight;

		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		public bool isDone { get { return task == null || task.IsCompleted; } }

		public WWW(string url)
		{
			if (url.StartsWith("http://") || url.StartsWith("https://"))
				task = Fetch(url);
			else
				ReadFile(url);
		}

		void ReadFile(string url)
		{
			string path = url.StartsWith("jar:file://") ? url.Substring(11).Replace("!/assets/", "/StreamingAssets/") : url.Substring(url.StartsWith("file://") ? 7 : 0);
			try
			{
				bytes = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				bytes = new byte[0];
				error = e.Message;
			}
		}

		async Task Fetch(string url)
		{
			System.Threading.Interlocked.Increment(ref inFlight);
			try
			{
				var handler = new HttpClientHandler();
				string proxy = Environment.GetEnvironmentVariable(url.StartsWith("https") ? "https_proxy" : "http_proxy");
				handler.UseProxy = !string.IsNullOrEmpty(proxy);
				if (handler.UseProxy)
					handler.Proxy = new WebProxy(proxy);
				using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
				using (HttpResponseMessage response = await client.GetAsync(url))
				{
					bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				bytes = new byte[0];
				error = e.Message;
			}
			finally
			{
				System.Threading.Interlocked.Decrement(ref inFlight);
			}
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1080×1920 at 480 dpi, where Unity reports the real display.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static float dpi { get { return 480; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			// Logs a line instead of vibrating the device.
			Debug.Log("Vibrate");
		}
	}

	/// <summary>Reached only on Android; here every call does nothing.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string method, params object[] args) { }
		public T Call<T>(string method, params object[] args) { return default(T); }
		public T GetStatic<T>(string field) { return default(T); }
		public T CallStatic<T>(string method, params object[] args) { return default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
