/*
 * One language row: Set fills in the name and wires the radio button to call back with this cell,
 * while Enabled shows or hides the checkmark and stores the state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DictionariesCell : MonoBehaviour {
	public GameObject LanguageText;
	public GameObject RadioButton;
	public GameObject CheckedImage;

	Text languageName;

	bool _enabled;

	public bool Enabled {
		get { 
			return _enabled;
		}
		set {
			CheckedImage.SetActive(value);
			_enabled = value;
		}
	}

	public int Tag{get;set;}

	// Use this for initialization
	void Start () {
	}

	public void Set(string language, UnityAction<DictionariesCell> action){
		languageName = LanguageText.GetComponent<Text> ();

		languageName.text = language;

		// A null action leaves the button without a listener.
		if (action!=null) {
			RadioButton.GetComponent<Button> ().onClick.AddListener (()=>{
				action(this);
			});			
		}
	}

	// Update is called once per frame
	void Update () {}
}
