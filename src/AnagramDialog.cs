using UnityEngine;
using UnityEngine.UI;

public class AnagramDialog : MonoBehaviour {
	public GameObject WordText;
	public GameObject AnagramText;

	Text word;
	Text anagram;

	// Use this for initialization
	void Awake () {
		word = WordText.GetComponent<Text> ();
		anagram = AnagramText.GetComponent<Text> ();
	}

	/// <summary>
	/// Text is copied from the shared static values on every enable, so those must be set before
	/// the dialog is shown.
	/// </summary>
	public void OnEnable () {
		word.text = StaticVariables.wordText;
		anagram.text = StaticVariables.anagramText;
	}

	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
