/*
 * A lazily created singleton mapping level numbers to stored scores. It is loaded once from
 * Records.json under persistentDataPath. SetRecord changes one entry and rewrites the whole file
 * as a JSON array. The JSON text is stored as a BinaryWriter length-prefixed string, so Load reads
 * it back with ReadString, not as plain text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;

public class RecordsTable
{

	private SortedDictionary<int, int> recordsDictionary;

	private string path;
	private string fileName;
	
	private static RecordsTable instance = null;
	
	private RecordsTable ()
	{
		instance = this;
		Load ();
	}
	
	public static RecordsTable getInstance ()
	{
		if (instance == null)
			new RecordsTable ();
		
		return instance;
	}
	
	private void Load ()
	{
		path = Application.persistentDataPath + "/Records";
		fileName = path + "/Records.json";
		
		string str = null;
		try {
			if (File.Exists (fileName)) {
				using (var f = File.Open(fileName, FileMode.Open)) {
					using (var reader = new BinaryReader (f, Encoding.Default)) {
						str = reader.ReadString ();
					}
				}
			}
		} catch (IOException e) {
			// Only IOException is caught; str then stays null and the table starts empty.
			Debug.LogError (string.Format ("Open records file error: {0}", e.Message));
		}

		recordsDictionary = new SortedDictionary<int, int> ();
		if (str != null) {
			var jsonData = new JSONObject (str, -2, false, false);
			if (jsonData.type == JSONObject.Type.ARRAY) {
				foreach (var data in jsonData.list)
				{
					// Entries are matched by position, not field name: the first numeric field is
					// the level and the second the score. A repeated level number makes Add throw.
					if (data.type == JSONObject.Type.OBJECT 
					    && data.list.Count == 2
					    && data.list[0].type == JSONObject.Type.NUMBER
					    && data.list[1].type == JSONObject.Type.NUMBER)
					{
						// JSONObject numbers are floats, so the casts truncate any fraction.
						var lvl = (int)data.list[0].n;
						var sc = (int)data.list[1].n;
						recordsDictionary.Add(lvl, sc);
					}
				}
			}
		}
		
	}
	
	public int GetRecord (int levelIndex)
	{
		// Levels without an entry read as 0.
		if (recordsDictionary.ContainsKey (levelIndex)) {
			return recordsDictionary [levelIndex];
		} 
		return 0;
	}

	/// <summary>
	/// Returns the live dictionary, so callers see later SetRecord changes.
	/// </summary>
	public SortedDictionary<int, int> GetRecordTable ()
	{
		return recordsDictionary;
	}
	
	public void SetRecord (int levelIndex, int value)
	{
		// The value overwrites any earlier one for that level, whatever its size. Each entry is
		// then written as an object with "Id" and "Value" fields, in ascending key order.
		var jsonNode = new JSONObject (JSONObject.Type.ARRAY);
		recordsDictionary [levelIndex] = value;
		foreach (var key in recordsDictionary.Keys) {
			var node = new JSONObject (JSONObject.Type.OBJECT);
			node.AddField("Id", key);
			node.AddField("Value", recordsDictionary[key]);
			jsonNode.Add(node);
		}
		var str = jsonNode.Print (false);
		
		// A directory failure is only logged, and the write below is still attempted.
		try {
			if (!Directory.Exists (path)) {
				Directory.CreateDirectory (path);
			}
		} catch (Exception e) {
			Debug.LogError (string.Format ("Create records directory error: {0}", e.Message));
		}
		
		try {
			using (var f = File.Open(fileName, FileMode.OpenOrCreate)) {
				using (var writer = new BinaryWriter (f, Encoding.Default)) {
					writer.Write (str);
				}
			}
		} catch (IOException e) {
			Debug.LogError (string.Format ("Save records file error: {0}", e.Message));
		}
	}
}
