/*
 * Sets each listed object's Text to the localized string keyed by the GameObject's name. A missing
 * Text component or a missing key is logged, and that text is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationAdapter : MonoBehaviour {
	public GameObject[] textObjects;

	// Use this for initialization
	void Start () {
		Localization loc = Localization.getInstance();
		foreach (var textObject in textObjects) {
			Text text = textObject.GetComponent<Text>();
			if (text != null) {
				if (loc.Strings.ContainsKey(textObject.name)) {
					text.text =  loc.Strings[textObject.name];
				} else {
					Debug.LogError(textObject.name+" is not in localization strings");
				}
			} else {
			    Debug.LogError(textObject.name+" has no Text components");
			}
		}
	}
}
