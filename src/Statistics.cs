/*
 * Fills a results screen each time it is enabled, using values held in StaticVariables. Awake
 * caches the Image and Text components of the assigned objects, and OnEnable, which Unity runs
 * after Awake, uses those cached fields. OnEnable clears the old table rows, picks a medal sprite,
 * writes score, level and time, then builds one row per word statistic. Each row is handed the
 * router adapter and the anagram dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Statistics : MonoBehaviour
{
    public GameObject RouterAdapterGameObject;
    public GameObject AnagramDialog;
    public GameObject ImageMedal;
    public GameObject ScoreValue;
    public GameObject LevelValue;
    public GameObject TimeValue;
    public GameObject TablePanel;
    public GameObject StatisticsCell;
    public Sprite[] sprites;

    private RouterAdapter routerAdapter;
    private Image imageMedal;
    private Text score;
    private Text level;
    private Text time;

    void Start()
    {

    }

    void Update()
    {

    }

    void Awake()
    {
        this.routerAdapter = this.RouterAdapterGameObject.GetComponent<RouterAdapter>();
        this.imageMedal = this.ImageMedal.GetComponent<Image>();
        this.score = this.ScoreValue.GetComponent<Text>();
        this.level = this.LevelValue.GetComponent<Text>();
        this.time = this.TimeValue.GetComponent<Text>();
    }

    public void OnEnable()
    {
        // Children are gathered into a list first so the transform is not changed while it is
        // being iterated.
        var listOfChildren = new List<GameObject>();
        foreach (Transform child in this.TablePanel.transform)
        {
            listOfChildren.Add(child.gameObject);
        }
        listOfChildren.ForEach(child => Destroy(child));

        // Progress above 66.66 gives index 0 and above 33.33 gives 1; anything else gives 2, so 50
        // gives 1 and sprites needs three entries.
        var isp = 2;
        if (StaticVariables.levelProgress > 66.66)
        {
            isp = 0;
        }
        else if (StaticVariables.levelProgress > 33.33)
        {
            isp = 1;
        }

        this.imageMedal.sprite = this.sprites[isp];
        this.score.text = StaticVariables.curScore.ToString();
        this.level.text = StaticVariables.curLevel.ToString();
        this.time.text = GameHelper.GetTimeFormattedMillisec(StaticVariables.curTime);

        // Each row takes 100 units, so seven words give a panel 700 units tall.
        var height = StaticVariables.wordsStatistic.Count * 100;
        ((RectTransform)this.TablePanel.transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

        foreach (var item in StaticVariables.wordsStatistic)
        {
            var row = GameObject.Instantiate<GameObject>(this.StatisticsCell);
            var st = row.GetComponent<StatisticsCell>();
            st.Set(item, this.routerAdapter, this.AnagramDialog);
            row.transform.SetParent(this.TablePanel.transform, false);
        }
    }
}
