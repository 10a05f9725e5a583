using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using SQLite4Unity3d;

public class DataService  {   
	
	private SQLiteConnection _connection;
	                 
	/// <summary>
	/// Copies the bundled database to persistentDataPath only if it is absent. Later runs open that
	/// copy and keep its changes.
	/// </summary>
	public DataService(string DatabaseName){

		var dbPath = string.Format("{0}/{1}", Application.persistentDataPath, DatabaseName);
		
		// Get the path to the DB in our Assets folder
		// NOT allowed to open the file in the StreamingAssets folder so we copy it
		if (!File.Exists(dbPath)){
			Debug.Log("Database not in Persistent path");
			// Then copy it from Assets
			var loadDb = new WWW("jar:file://" + Application.dataPath + "!/assets/" + DatabaseName);  
			// we have to wait for it to finish, but no issue as it's local
			while(!loadDb.isDone){}
			// then save to Application.persistentDataPath
			File.WriteAllBytes(dbPath, loadDb.bytes);
			Debug.Log("Database written");
		}
		
		// Create means a missing file opens as an empty database instead of failing.
		_connection = new SQLiteConnection(dbPath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
		Debug.Log("Final PATH: " + dbPath); 
	}   
	
	/// <summary>
	/// Opens the given path as is. fromPath only selects this overload.
	/// </summary>
	public DataService(string dbPath, bool fromPath){

		_connection = new SQLiteConnection(dbPath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
		Debug.Log("Final PATH: " + dbPath); 
	}  
	
	public IEnumerable<nouns> GetLevel(int level){
		// The query is lazy and runs when the result is enumerated.
		return _connection.Table<nouns>().Where(x => x.group_id == level);
	}

	public IEnumerable<anagrams> GetAnagrams(string noun){

		try
		{
			// An unknown noun makes this throw. The catch then returns null, so callers must
			// handle null.
			int noun_id = _connection.Table<nouns>().Where(x => x.noun == noun).FirstOrDefault()._id;

			return _connection.Table<anagrams>().Where(x => x.noun_id == noun_id);
		}
		catch (Exception)
		{
			Debug.Log("Error on query anagram");
		}
		
		return null;
	}
	                   
	public string GetTranslation(string word)
	{
		// Joins all translations with '#', e.g. "a#b". Returns an empty string when there are
		// none.
		var av_items = _connection.Table<dictionary>().Where(x => x.word == word);

		var stbuilder = new System.Text.StringBuilder();
		bool first = true;
		foreach( var item in av_items )
		{
			if( first )
			{
				first = false;
			}
			else
			{
				stbuilder.Append("#");
			}
			stbuilder.Append(item.translation);
		}

		return stbuilder.ToString();
	}
}
