/*
 * Each time it is enabled, rebuilds the table of played words from StaticVariables.wordsStatistic.
 * Each word's translation comes from a DataService opened on the translation database that
 * GameSettings names. Each cell gets the router and the dialog so it can open the full
 * translation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Translation : MonoBehaviour {

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

    public GameObject RouterAdapterGameObject;
    RouterAdapter routerAdapter;

    public GameObject TablePanel;
    public GameObject TranslationCell;
    public GameObject TranslationDialog;

    public Text MainLanuguageText;
    public Text TranslationText;

    DataService ds;

    void Awake() {
        routerAdapter = RouterAdapterGameObject.GetComponent<RouterAdapter>();
    }

    public void OnEnable () {
        ds = new DataService(GameSettings.getInstance().getTranslationDb());
        List<GameObject> ls = new List<GameObject>();
        // Children are copied to a list first so the transform is not changed while it is being
        // iterated, and Destroy only takes effect at the end of the frame.
        foreach (Transform child in TablePanel.transform) ls.Add(child.gameObject);
        ls.ForEach(child => Destroy(child));
        GameSettings gameSettings = GameSettings.getInstance();

        MainLanuguageText.text = gameSettings.getMainLanguage();
        TranslationText.text = gameSettings.getTranslationLanguage();

        // Allows 100 units of height per word, for example 12 words give 1200, before the cells
        // are added.
        int num = StaticVariables.wordsStatistic.Count*100;
        (TablePanel.transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num);
        foreach (var wordItem in StaticVariables.wordsStatistic) {

            GameObject boardWord = Instantiate(this.TranslationCell);
            TranslationCell tc = boardWord.GetComponent<TranslationCell>();
            string word = wordItem.word;
            string translation = ds.GetTranslation(word);
            tc.Set(word, translation, routerAdapter, this.TranslationDialog); 
            boardWord.transform.SetParent(TablePanel.transform, false);
        }
    }
}
