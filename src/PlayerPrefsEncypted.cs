/*
 * A lazily created singleton holding maxLevel, removeAds and endlessToolTips, stored as one
 * encrypted SecurePlayerPrefs value. Load runs on construction and Save writes all three fields
 * back. The format is 'j'-separated, so level 12, ads removed and no tooltips is saved as
 * "12jtjf".
 */
using UnityEngine;
using System;

public class PlayerPrefsEncypted
{
	private const string KEY = "PLAYER_PREFS_ENCRYPTED_KEY";
	
	private const string PASS1 = "<PASS1>";
	private const string PASS2 = "<PASS2>";
	private const string PASS3 = "<PASS3>";
	private const string PASS4 = "<PASS4>";
	
	private const char separator = 'j';

	private static PlayerPrefsEncypted instance = null;
	
	public int maxLevel = 1;
	public bool removeAds = false;
	public bool endlessToolTips = false;
	private string pass;

	private PlayerPrefsEncypted ()
	{
		// Assigning instance before Load means getInstance returns this object once construction
		// ends.
		instance = this;
		Load ();
	}
	
	public static PlayerPrefsEncypted getInstance ()
	{
		if (instance == null)
			new PlayerPrefsEncypted ();
		
		return instance;
	}
	
	private void Load ()
	{
		// pass is built only here, so Save relies on Load having run first; the constructor
		// ensures this.
		pass = PASS1 + "-" + PASS2 + "-" + PASS3 + "-" + PASS4;
		if (SecurePlayerPrefs.HasKey (KEY)) {
			string s = String.Empty;
			try {
				s = SecurePlayerPrefs.GetString (KEY, String.Empty, pass);
			} catch {
				return;
			}
			
			if (s.Length == 0) {
				return;
			}
			var parts = s.Split (new [] {
				separator
			});

			// A missing key, a decrypt failure, an empty string or fewer than three parts all
			// leave the field defaults unchanged.
			if (parts.Length < 3) {
				return;
			}
			
			// If parsing fails, fields assigned before the failure keep their new values.
			try {
				maxLevel = int.Parse (parts [0]);
				removeAds = parts [1] == "t";
				endlessToolTips = parts [2] == "t";
			} catch (System.Exception) {
			}
		}
	}
	
	public void Save ()
	{
		var value = maxLevel + separator.ToString() + (removeAds ? "t" : "f") + separator + (endlessToolTips ? "t" : "f");
		SecurePlayerPrefs.SetString (KEY, value, pass);

		PlayerPrefs.Save ();
	}
}
