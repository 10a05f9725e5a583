/*
 * Fills one table row. The translation is split on '#', and when there are several parts it shows
 * the first followed by "...". The button then stores the word and the joined list in
 * StaticVariables for TranslationDialog and pushes that dialog.
 */
using UnityEngine;
using UnityEngine.UI;


public class TranslationCell : MonoBehaviour {

    public GameObject WordValue;
    public GameObject MoreTranslationButton;
    public GameObject TranslationValue;

    private Text wordText;
    private Text translationText;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

    public void Set(string word, string translation, RouterAdapter routerAdapter, GameObject TranslationDialog) {
        
        wordText = WordValue.GetComponent<Text>();
        translationText = TranslationValue.GetComponent<Text>();

        wordText.text = word;
        string[] translations = translation.Split('#');
        if (translations.Length > 1) {
            translationText.text = translations[0] + "...";
            MoreTranslationButton.GetComponent<Button>().onClick.AddListener(() => {
                StaticVariables.wordText = word;
                // For example, "a#b" becomes "a, b" and "a#,b" becomes "a,b".
                StaticVariables.translationText = translation.Replace("#,", ",").Replace("#", ", ");
                routerAdapter.Push(TranslationDialog);
            });
        } else {
            translationText.text = translation;
        }
    }
}
