/*
 * Rebuilds the dictionary-language list each time it is enabled. Old cells under TablePanel are
 * destroyed, and the panel is sized at 150 units per language. One cell is then created for each
 * entry in StaticVariables.dictionaryLanguages, with its localized name. Tapping an unselected
 * cell stores that language in GameSettings, saves it, and leaves it as the only enabled cell,
 * which gives radio-button behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Dictionaries : MonoBehaviour {	
	public GameObject TablePanel;
	public GameObject DictionariesCell;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnEnable () {
		// Children are collected first so the loop does not walk a child list that is being
		// destroyed.
		var children = new List<GameObject>();
		foreach (Transform child in TablePanel.transform) {
			children.Add(child.gameObject);
		}
		children.ForEach(child=>{Destroy(child);});

		// For example, 4 languages give a height of 600.
		var height = (StaticVariables.dictionaryLanguages.Length)*150;

		TablePanel.transform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

		GameObject cellObject;
		int i = 0;
		foreach (string lang in StaticVariables.dictionaryLanguages) {
			cellObject = GameObject.Instantiate<GameObject>(this.DictionariesCell);
			DictionariesCell dc = cellObject.GetComponent<DictionariesCell>();
			dc.Set(Localization.getInstance().Strings[lang], cell =>{
				// Tapping the cell that is already selected does nothing; Tag, set below from the
				// loop index, maps the tapped cell back to its language.
				if(!cell.Enabled){
					GameSettings.getInstance().curDictionaryLanguage = StaticVariables.dictionaryLanguages[cell.Tag];
					Debug.Log(GameSettings.getInstance().curDictionaryLanguage);
					GameSettings.getInstance().Save();
					foreach(Transform t in TablePanel.transform){
						var d = t.GetComponent<DictionariesCell>();
						if(d==cell){
							cell.Enabled = true;
						}else{
							if(d.Enabled){
								d.Enabled = false;
							}
						}
					}
				}
			});
			cellObject.transform.SetParent(TablePanel.transform, false);
			// The checkmark is set from the saved language, and Tag equals that language's index
			// in the array.
			dc.Enabled = lang.Equals(GameSettings.getInstance().curDictionaryLanguage);
			dc.Tag = i;
			i++;
		}
	}
}
