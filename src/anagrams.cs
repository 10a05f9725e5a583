/*
 * SQLite table row for an anagram, linked to a noun through noun_id, with an auto-incremented key.
 */
using SQLite4Unity3d;

public class anagrams
{   
	[AutoIncrement, PrimaryKey]
	public int _id { get; set; }
	public int noun_id { get; set; }
	public string anagram { get; set; }
	
	public override string ToString()
	{      
		return string.Format("[anagram: Id={0}, Noun_id={1}, Anagram={2}]", _id, noun_id, anagram);
	}
}
