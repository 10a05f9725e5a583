/*
 * Fills one row of a word statistics list from a WordItem: the word, the score, the formatted
 * time, and a result icon chosen by the item's result. For anagram results the row shows the
 * anagram instead, and its button stores both words in StaticVariables and then opens
 * AnagramDialog through the RouterAdapter.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StatisticsCell : MonoBehaviour {

    public GameObject WordValue;
    public GameObject ScoreValue;
    public GameObject TimeValue;
    public GameObject WordResultButton;

    public Sprite[] sprites;

    private Text score, time, word;
    private Image imageResult;

    // Use this for initialization
    void Start () {
	
	}

    public void Set(WordItem item, RouterAdapter routerAdapter, GameObject AnagramDialog)
    {
        score = ScoreValue.GetComponent<Text>();
        word = WordValue.GetComponent<Text>();
        time = TimeValue.GetComponent<Text>();        
        // Takes the second Image found under WordResultButton; the search checks the button object
        // itself first.
        imageResult = WordResultButton.GetComponentsInChildren<Image>()[1];
        

        word.text = item.word;
        score.text = item.score.ToString();
        time.text = GameHelper.GetTimeFormattedMillisec(item.time);

        // sprites needs at least three entries: 0 for GOOD, 1 for ANAGRAM and 2 for SKIP. Any
        // other result leaves the current sprite in place.
        switch (item.result)
        {
            case WordItem.WordResult.GOOD: 
                imageResult.sprite = sprites[0];
                break;
            case WordItem.WordResult.ANAGRAM:
                    word.text = item.anagram;                
                    imageResult.sprite = sprites[1];
                    WordResultButton.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        // Both values are set before Push, so they are in place when the dialog is
                        // pushed; anagramText receives item.word and wordText receives
                        // item.anagram.
                        StaticVariables.anagramText = item.word;
                        StaticVariables.wordText = item.anagram;
                        routerAdapter.Push(AnagramDialog);
                    });
                break;
            case WordItem.WordResult.SKIP: 
                imageResult.sprite = sprites[2];
                break;
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
