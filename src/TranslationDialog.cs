/*
 * Shows the word and translation that TranslationCell stored in StaticVariables, refreshing them
 * on every enable. Awake caches the Text components before OnEnable uses them.
 */
using UnityEngine;
using UnityEngine.UI;


public class TranslationDialog : MonoBehaviour {

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

    public GameObject WordText;
    public GameObject TranslationText;

    private Text word;
    private Text translation;

    void Awake() {
        word = WordText.GetComponent<Text>();
        translation = TranslationText.GetComponent<Text>();
    }

    public void OnEnable() {
        word.text = StaticVariables.wordText;
        translation.text = StaticVariables.translationText;
    }
}
