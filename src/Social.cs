/*
 * Buttons open the studio's social pages with Application.OpenURL. Facebook is the only one that
 * chooses between two pages.
 */
using UnityEngine;

public class Social : MonoBehaviour
{
	public void OnTwitter ()
	{
		Application.OpenURL ("https://twitter.com/studio_example");
	}

	public void OnGooglePlus ()
	{
		Application.OpenURL ("https://plus.google.com/000000000000000000000/about");
	}

	public void OnVk ()
	{
		Application.OpenURL ("https://vk.com/studio_example");
	}

	public void OnFacebook ()
	{
		// A Russian system language gets one Facebook page, and every other language gets the
		// other.
		if (Application.systemLanguage == SystemLanguage.Russian) {
			Application.OpenURL ("https://www.facebook.com/pages/StudioExample/000000000000001?ref=br_rs");
		} else {
			Application.OpenURL ("https://www.facebook.com/pages/StudioExample/0000000000000002?ref=br_rs");
		}
	}


	void Start ()
	{
	}

	void Update ()
	{
	}
}
