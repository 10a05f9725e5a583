/*
 * SQLite table row for a noun with its level group, meaning and anagram id. DataService selects
 * rows by group_id for a level and finds anagrams by the noun's _id.
 */
using SQLite4Unity3d;

public class nouns
{   
	[PrimaryKey, AutoIncrement]
	public int _id { get; set; }
	public string noun { get; set; }
	public int group_id { get; set; }
	public string meaning { get; set; }
	public int anagram_id { get; set; }
	
	public override string ToString()
	{      
		return string.Format("[noun: Id={0}, Noun={1},  Group_id={2}, Meaning={3}, Anagram_id={4}]", _id, noun, group_id, meaning, anagram_id);
	}
}
