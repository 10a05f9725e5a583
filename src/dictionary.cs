/*
 * SQLite table row pairing a word with one translation; DataService joins all rows for a word with
 * '#'.
 */
using SQLite4Unity3d;

public class dictionary
{

	[AutoIncrement, PrimaryKey]
	public int _id { get; set; }

	public string word { get; set; }
	public string translation { get; set; }

	public override string ToString ()
	{
		return
			string.Format ("[dictionary: Id={0}, Word={1},  Translation={2}]", _id, word, translation);
	}
}
