/*
 * Lazily created singleton that loads a language's JSON text asset from Resources under
 * "Languages/", using the lowercase name of the language. The first getInstance builds it, and the
 * constructor loads the system language, falling back to English if that file is missing or
 * invalid. The JSON must be an object whose only keys are "title" (a string) and "strings" (an
 * object). Any other top-level key or a wrong type rejects the whole file. Bad or duplicate single
 * entries are only logged and skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class Localization {
	public const SystemLanguage defaultLanguage = SystemLanguage.English;
	
	private Dictionary<string, string> strings = new Dictionary<string, string> ();
	private const string filePath = "Languages/";
	private SystemLanguage currentLanguage = SystemLanguage.English;
	private string title;
	private static Localization instance;

	/// <summary>
	/// instance is set before Load, so getInstance returns this object even if loading fails.
	/// </summary>
	private Localization () {
		instance = this;
		Load ();
	}
	
	public Dictionary<string, string> Strings {
		get {
			return this.strings;
		}
	}
	
	public string Title {
		get {
			return this.title;
		}
	}
	
	public SystemLanguage CurrentLanguage {
		get {
			return this.currentLanguage;
		}
	}
	
	public static Localization getInstance() {
		if (instance == null)
			new Localization();
		return instance;
	}
	
	public bool Load () {
	    return Load (Application.systemLanguage);
	}
	
	public bool Load (SystemLanguage lang) {
		if (LoadLocalization (lang)) {
			this.currentLanguage = lang;
			return true;
		} 
		// Returns false even when the English fallback loads; CurrentLanguage shows what was
		// actually loaded. If both fail, the earlier language and strings stay.
		if (lang != defaultLanguage) {
			if (LoadLocalization (defaultLanguage)) {
				this.currentLanguage = defaultLanguage;
			}
		}
	
		return false;
	}
	
	private bool LoadLocalization(SystemLanguage lang) {
		TextAsset textAsset = LoadTextAsset (lang);
		if (textAsset == null) {
			Debug.LogError (lang.ToString ().ToLower() + ".txt file not found");
			return false;
		}
		return JsonDecodeLocalization (textAsset.text);
	}
	
	private TextAsset LoadTextAsset(SystemLanguage lang) {
		// For example, SystemLanguage.French loads the resource "Languages/french".
		return (TextAsset) Resources.Load (filePath + lang.ToString().ToLower(), typeof(TextAsset));
	}

	private bool JsonDecodeLocalization (string str) {
		string tmpTitle = "unknown";
		Dictionary<string, string> tmpStrings = new Dictionary<string, string> ();
		JSONObject jsonMain = new JSONObject (str);
		if (jsonMain.type == JSONObject.Type.OBJECT) {
			int jsonMainCount = jsonMain.list.Count;
			for (int i = 0; i < jsonMainCount; i ++) {
				string jsonMainKey = jsonMain.keys[i];
				JSONObject jsonMainObject = jsonMain.list[i];

				switch (jsonMainKey) {
				case "title":
					if (jsonMainObject.type == JSONObject.Type.STRING)
						tmpTitle = jsonMainObject.str;
					else return false;
					break;
				case "strings":
					if (jsonMainObject.type == JSONObject.Type.OBJECT) {
						int jsonMainObjectCount = jsonMainObject.list.Count;
						for (int j = 0; j < jsonMainObjectCount; j ++) {
							string jsonMainObjectKey = jsonMainObject.keys[j];
							JSONObject jsonMainObjectObject = jsonMainObject.list[j];
							
							if (jsonMainObjectObject.type == JSONObject.Type.STRING) {
								// If a key repeats, the first value is kept and the later one is
								// logged.
								if (tmpStrings.ContainsKey (jsonMainObjectKey)) {
									Debug.LogError ("Language '" + tmpTitle + "' already has key '" + jsonMainObjectKey + "'");
								} else {
									tmpStrings.Add (jsonMainObjectKey, jsonMainObjectObject.str);
								}
							} else {
								Debug.LogError ("Language '" + tmpTitle + "' unexpected format for key '" + jsonMainObjectKey + "'");
								continue;
							}
						}
					} else {
						Debug.LogError ("Language '" + tmpTitle + "' unexpected format for strings object");
						return false;
					}
					break;
				default:
					Debug.LogError ("Language '" + tmpTitle + "' unexpected object format: " + jsonMainKey);
					return false;
				}
			}
			// Title and strings change only after the whole file has parsed, so a rejected file
			// leaves the previous table in place.
			this.title = tmpTitle;
			// Clear empties the old dictionary object, so any caller still holding it from Strings
			// now sees it empty.
			this.strings.Clear ();
			this.strings = tmpStrings;
			return true;
		}
		return false;
	}

}
