/*
 * Runs a scripted tutorial round of a letter-tile word game. Each word's letters are scattered as
 * coloured buttons over 16 slots, and an animated pointer taps them, clears the answer, opens a
 * hint and skips. Two StateMashineTutorial queues drive this: stateMashine moves the pointer and
 * clicks, and stateMashineSecond slides explanatory texts and a marker in and out. The two queues
 * hand control to each other through Continue actions and StateWaitForEvent states. OnEnable
 * resets the counters and loads the first word. Each time the typed text reaches the word's
 * length, startNewWord judges it and, after a pause-aware delay, loads the script for the next
 * step or pops the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Awake reads two StateMashineTutorial components by index, so this object needs at least two of
/// them; the attribute itself adds only one.
/// </summary>
[RequireComponent(typeof(StateMashineTutorial))]
public class Help : MonoBehaviour
{
    //References
    public GameObject LevelValue;
    public GameObject TimeText;
    public GameObject ScoreValue;
    public GameObject ResultText;
    public GameObject ToolTipsCount;
    public GameObject ToolTipsCountText;
    public GameObject ProgressBar;
    public GameObject BallPanel;
    public GameObject PlayBallPrefab;
    public GameObject AudioEffects;
    public GameObject BackspaceButton;
    public GameObject FingerObj;
    public GameObject FirstTextObj;
    public GameObject SecondTextObj;
    public GameObject ThirdTextObj;
    public GameObject FoursTextObj;
    public GameObject RouterAdapter;
    public GameObject ButtonClear;
    public GameObject ButtonToolTip;
    public GameObject ButtonSkip;
    public GameObject MarkImage;
    public GameObject ProgressImage;
    public GameObject TerminateTutorialDialog;
    public GameObject Buttons;
    public GameObject ToolTips;
    public GameObject ToolTipsText;
    public GameObject ToolTipsTextParent;
    public GameObject ToolTipsButtonOk;

    private RouterAdapter routerAdapter;

    private AudioSource audioSource;

    private Text levelValue;
    private Text timeText;
    private Text scoreValue;
    private Text resultText;
    private Text toolTipsCountText;
    private ProgressBar progressBar;
    /// <summary>
    /// Holds the static slot buttons found in Awake. clearDisplayedLetters keeps these and destroys
    /// every other Button under the panel.
    /// </summary>
    private Button[] ballList;
    private Image resultPanelImage;
    private RectTransform fingerRectTransform;


    private RectTransform buttonClearRT;
    private RectTransform buttonToolTipRT;
    private RectTransform buttonSkipRT;

    private Image progressImage;

    private RectTransform firstTextRT;
    private RectTransform secondTextRT;
    private RectTransform thirdTextRT;
    private RectTransform fourTextRT;
    private RectTransform ballsPanelRT;
    private Text toolTipsText;

    /// <summary>
    /// Seconds of unpaused time that prepareForNewWordWithTimeout waits before moving on.
    /// </summary>
    public float newWordTimeout = 1.0f;

    /// <summary>
    /// Seconds added up in Update while the round runs unpaused. It drives both the clock label and
    /// the progress fill.
    /// </summary>
    private float time;
    private bool timeStarted = false;

    private int score;
    private string word;
    private int level;
    private string resultTextString;
    private int progressValue;
    private int toolTipsCount;

    /// <summary>
    /// Set to 2 in OnEnable, although three words exist. Only exact or anagram answers raise
    /// Progress; a skip does not. Trace: step 0 correct gives Progress 1, step 1 is skipped and
    /// Progress stays 1, step 2 correct gives Progress 2, which equals wordCount, so the screen is
    /// popped.
    /// </summary>
    private int wordCount;

    private int progress;

    private bool firstWord = true;

    /// <summary>
    /// startNewWord accepts any text in this list as an alternative correct answer and records it
    /// on currentWordItem.
    /// </summary>
    private List<string> wordAnagrams = new List<string>();

    private DateTime t1;
    private DateTime t2;

    private WordItem currentWordItem = null;

    /// <summary>
    /// Slot positions captured in Awake from each static ball's local position and parent. A
    /// letter's position field is an index into this list.
    /// </summary>
    private List<MyButtonPosition> buttonsPositionList;
    
    private readonly System.Random random = new System.Random();

    private List<WordItem> levelWords;

    /// <summary>Стек нажаых букв</summary>
    private readonly List<LetterData> letterStack = new List<LetterData>();

    /// <summary>Расположение букв на поле</summary>
    private List<LetterObjectData> lettersInPlayField;

    //States
    private StateMashineTutorial stateMashine;
    private StateMashineTutorial stateMashineSecond;

    private string[] words; 
    private string[] meanings; 


    /// <summary>
    /// savePosition fills these in OnEnable and restorePosition writes them back in OnDisable,
    /// because the scripts slide the texts and move the pointer away. fingerPos also serves as the
    /// pointer's home point inside the scripts.
    /// </summary>
    private Vector2 firstPos;
    private Vector2 secondPos;
    private Vector2 thirdPos;
    private Vector2 fourPos;
    private Vector2 fingerPos;

    private bool isPaused = false;

    /// <summary>
    /// Indexes words and meanings in getWord and selects the script case in prepareStateMashine. An
    /// exact or anagram answer raises it by one, and so does a skip.
    /// </summary>
    private int step = 0;


    /// <summary>
    /// Palette used for letters that are placed with Color.white.
    /// </summary>
    private static Color[] colors = new Color[] {new Color32(0, 161, 40, 255),
                                                new Color32(48, 82, 149, 255),
                                                new Color32(135, 61, 192, 255),
                                                new Color32(205, 116, 86, 255),
                                                new Color32(176, 17, 48, 255),
                                                new Color32(239, 167, 21, 255),
                                                new Color32(0, 255, 255, 255),
                                                new Color32(0, 191, 255, 255),
                                                new Color32(30, 144, 255, 255),
                                                new Color32(62, 95, 138, 255),
                                                new Color32(157, 161, 170, 255),
                                                new Color32(128, 128, 128, 255),
                                                new Color32(255, 127, 80, 255),
                                                new Color32(254, 254, 34, 255),
                                                new Color32(255, 207, 72, 255),
                                                new Color32(210, 105, 30, 255),
                                                new Color32(118, 255, 122, 255),
                                                new Color32(190, 245, 116, 255),
                                                new Color32(140, 203, 94, 255),
                                                new Color32(68, 148, 74, 255),
                                                new Color32(255, 67, 164, 255),
                                                new Color32(218, 112, 214, 255),
                                                new Color32(189, 51, 164, 255),
                                                new Color32(153, 0, 102, 255),
                                                new Color32(255, 73, 108, 255),
                                                new Color32(246, 74, 70, 255),
                                                new Color32(102, 0, 255, 255),
                                                new Color32(106, 90, 205, 255) };

    /// <summary>
    /// Horizontal slide offsets in local units for the four tutorial texts. initStartTutorialText
    /// moves a text from its position p to p plus this offset, and initEndTutorialText moves it
    /// back. For example, the first text moves 1200 units left and then returns. The sign
    /// alternates between texts.
    /// </summary>
    private static float firstTutorialMovement = -1200;
    
    private static float secondTutorialMovement = 1200;

    private static float thirdTutorialMovement = -1200;

    private static float fourthTutorialMovement = 1200;
    #region Data
    /// <summary>
    /// The label stays in sync only if the value is assigned through this property rather than
    /// through the field.
    /// </summary>
    private int Score
    {
        get { return score; }
        set
        {
            score = value;
            scoreValue.text = score.ToString();
        }
    }

    private int Level
    {
        get { return level; }
        set
        {
            level = value;
            levelValue.text = value.ToString();
        }
    }

    /// <summary>
    /// Assigning a word also spawns its letter buttons through displayWord, so each assignment adds
    /// buttons to the field.
    /// </summary>
    private string Word
    {
        get { return word; }
        set
        {
            word = value;
            displayWord(word);
        }
    }

    /// <summary>
    /// The setter refreshes the label and shows the backspace button only while the text is
    /// non-empty. Once the text length equals Word.Length it calls startNewWord to judge the
    /// answer; for a five-letter word this happens on the fifth letter. Word must therefore be set
    /// before this property is written.
    /// </summary>
    private string WordOutput
    {
        get { return resultTextString; }
        set
        {
            resultTextString = value;
            resultText.text = resultTextString;
            BackspaceButton.SetActive(!resultTextString.Equals(string.Empty));
            if (resultTextString.Length == Word.Length)
                startNewWord();
        }
    }

    private int ToolTip
    {
        get { return toolTipsCount; }
        set
        {
            toolTipsCount = value;
            toolTipsCountText.text = toolTipsCount.ToString();
        }
    }

    /// <summary>
    /// Pushes the value to the progress bar, whose maximum OnEnable sets to wordCount.
    /// </summary>
    private int Progress
    {
        get { return progressValue; }
        set
        {
            progressValue = value;
            progressBar.Value = progressValue;
        }
    }
    #endregion
    #region Start, Stop
    #region Init
    /// <summary>
    /// Caches components and records the slot positions from the static balls. It also loads the
    /// three tutorial words and meanings from Localization, in the order that step indexes them.
    /// </summary>
    private void Awake()
    {
        levelValue = LevelValue.GetComponent<Text>();
        timeText = TimeText.GetComponent<Text>();
        scoreValue = ScoreValue.GetComponent<Text>();
        resultText = ResultText.GetComponent<Text>();
        toolTipsCountText = ToolTipsCountText.GetComponent<Text>();
        progressBar = ProgressBar.GetComponent<ProgressBar>();
        ballList = BallPanel.GetComponentsInChildren<Button>();
        // Takes the second AudioSource on AudioEffects, so that object must carry at least two.
        // Its clip is the tap sound played in OnFieldButtonClick.
        audioSource = AudioEffects.GetComponents<AudioSource>()[1];
        resultPanelImage = ResultText.GetComponentInParent<Image>();
        buttonsPositionList = new List<MyButtonPosition>();
        routerAdapter = RouterAdapter.GetComponent<RouterAdapter>();
        progressImage = ProgressImage.GetComponent<Image>();
        toolTipsText = ToolTipsText.GetComponent<Text>();
        
        foreach (Button b in ballList)
        {
            RectTransform rt = b.GetComponent<RectTransform>();
            buttonsPositionList.Add(new MyButtonPosition(rt.localPosition.x, rt.localPosition.y, b.transform.parent));
        }

        stateMashine = gameObject.GetComponents<StateMashineTutorial>()[0];
        stateMashineSecond = gameObject.GetComponents<StateMashineTutorial>()[1];

        buttonClearRT = ButtonClear.GetComponent<RectTransform>();
        buttonToolTipRT = ButtonToolTip.GetComponent<RectTransform>();
        buttonSkipRT = ButtonSkip.GetComponent<RectTransform>();
        MarkImage.SetActive(false);
        firstTextRT = FirstTextObj.GetComponent<RectTransform>();
        secondTextRT = SecondTextObj.GetComponent<RectTransform>();
        thirdTextRT = ThirdTextObj.GetComponent<RectTransform>();
        fourTextRT = FoursTextObj.GetComponent<RectTransform>();
        fingerRectTransform = FingerObj.GetComponent<RectTransform>();
        ballsPanelRT = BallPanel.GetComponent<RectTransform>();
        
        Localization local = Localization.getInstance();
        // words and meanings each have three entries, so step must be 0, 1 or 2 whenever getWord
        // runs.
        words = new string[] { local.Strings["Tutorial1Word"], local.Strings["Tutorial2Word"], local.Strings["Tutorial3Word"] };
        meanings = new string[] { local.Strings["Tutorial1Sence"], local.Strings["Tutorial2Sence"], local.Strings["Tutorial3Sence"] };
    }
    #endregion
    /// <summary>
    /// Result-panel feedback: startNewWord uses green for an exact answer, blue for an anagram and
    /// red for a wrong answer. OnSkipWord uses orange, and the panel is reset after each timeout
    /// and in OnEnable.
    /// </summary>
    private void setResultBackgroundColorBlue()
    {
        resultPanelImage.color = new Color32(0, 103, 234, 180);
    }

    private void setResultBackgroundColorRed()
    {
        resultPanelImage.color = new Color32(242, 12, 32, 180);
    }

    private void setResultBackgroundColorGreen()
    {
        resultPanelImage.color = new Color32(0, 173, 0, 180);
    }

    private void resetResultBackgroundColor()
    {
        resultPanelImage.color = new Color32(3, 217, 214, 180);
    }

    private void setResultBackgroundColorOrange()
    {
        resultPanelImage.color = new Color32(195, 77, 10, 255);
    }

    public void Start()
    {

    }
    #endregion
    #region Field logic
    /// <summary>Отображение слова на панели с кнопками</summary>
    private void displayWord(string word)
    {
        // Gives each character a distinct random slot from 0 to 15 by redrawing until a free slot
        // comes up. Letters are added in word order, so lettersInPlayField lists them in spelling
        // order. A slot index beyond buttonsPositionList gets no button.
        var used = new bool[16];
        int pos;

        foreach (var c in word)
        {
            do { pos = random.Next(16); }
            while (used[pos]);
            used[pos] = true;
            addLetterAsButtonInPosition(c, pos, Color.white);
        }
    }

    /// <summary>
    /// Restores a typed letter to its old slot. The stored colour is the one requested at
    /// placement, so a letter first placed with white draws a new random colour here.
    /// </summary>
    private void addLetterAsButtonInPosition(LetterData letterData)
    {
        addLetterAsButtonInPosition(letterData.letter, letterData.position, letterData.color);
    }

    /// <summary>Добавляет букву на поле в неиспользованную ячейку</summary>
    private void addLetterAsButtonInPosition(char letter, int pos, Color color)
    {
        // An out-of-range slot creates neither a button nor an entry in lettersInPlayField.
        if (pos < 0 || pos >= buttonsPositionList.Count)
            return;

        GameObject obj = Instantiate(PlayBallPrefab);
        obj.transform.GetChild(0).GetComponent<Text>().text = letter.ToString();
        MyButtonPosition pnt = buttonsPositionList[pos];
        obj.transform.SetParent(pnt.parent.transform);
        RectTransform children = obj.GetComponent<RectTransform>();
        children.SetSiblingIndex(16);
        children.localPosition = new Vector2(pnt.x, pnt.y);
        children.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        Image image = obj.GetComponent<Image>();
        // White means "no colour chosen yet", and a random palette colour is drawn.
        if (color.Equals(Color.white))
            image.color = colors[random.Next(0, colors.Length)];
        else
            image.color = color;

        // Records the requested colour, which may be white, rather than the drawn one.
        // initFingerTipStage walks this list to build the pointer's taps.
        lettersInPlayField.Add(new LetterObjectData(letter, pos, color, obj));
    }

    /// <summary>Очищает поле от букв</summary>
    private void clearDisplayedLetters()
    {
        // Walks backwards and destroys every Button that was not among the static balls cached in
        // Awake, meaning the spawned letter buttons. letterStack and lettersInPlayField are left
        // untouched.
        Button[] allButtons = BallPanel.GetComponentsInChildren<Button>();
        for (var i = allButtons.Length - 1; i >= 0; i--)
        {
            if (!ballList.Contains(allButtons[i]))
                Destroy(allButtons[i].gameObject);
        }
    }

    /// <summary>Добавляет букву в стек нажатых букв и выводит все буквы из него в поле вывода текста </summary>
    /// <param name="letter"> Добавляемая буква</param>
    /// <param name="pos">Позиция буквы на поле</param>
    /// <param name="color">Цвет буквы</param>
    private void AddLetterToText(char letter, int pos, Color color)
    {
        // Rebuilds the whole output string from the stack and assigns it through WordOutput. The
        // setter may therefore judge the word as soon as the last letter is typed.
        letterStack.Add(new LetterData(letter, pos, color));

        var text = new StringBuilder();
        foreach (var letterData in letterStack)
        {
            text.Append(letterData.letter);
        }
        WordOutput = text.ToString();
    }

    /// <summary>Удаляет последнюю букву в стеке нажатых букв и обновляет поле вывода текста</summary>
    /// <example>
    /// OnRemoveLastLetter();
    /// </example>
    public void OnRemoveLastLetter()
    {
        // Spawns the top letter's button back at its slot before popping it, then refreshes the
        // output. The backspace button that calls this is shown only while the output is
        // non-empty.
        var index = letterStack.Count - 1;
        addLetterAsButtonInPosition(letterStack[index]);
        letterStack.RemoveAt(index);

        var text = new StringBuilder();
        foreach (var letterData in letterStack)
        {
            text.Append(letterData.letter);
        }
        WordOutput = text.ToString();
    }
    #endregion
    #region UI Events
    // Update is called once per frame
    void Update()
    {
        // The progress fill is elapsed time divided by the configured tutorial length. For
        // example, 30 s out of 60 s gives a fill of 0.5.
        if (timeStarted && !isPaused)
        {
            time += Time.deltaTime;
            // The cast drops fractions, so the label shows whole seconds.
            timeText.text = GameHelper.GetTimeFormatted((long)time);
            setTutorialProgress(time / GameSettings.getInstance().getTutorialLength());
        }
    }

    /// <summary>Отображение прогресса обучения</summary>
    private void setTutorialProgress(float value)
    {
        progressImage.fillAmount = value;
    }

    /// <summary>
    /// The order here matters. Old letter buttons are destroyed before a new lettersInPlayField
    /// exists, because addLetterAsButtonInPosition appends to that list. savePosition must run
    /// before startNewWord builds scripts that use fingerPos as home. The progress bar's maximum is
    /// set before Progress is written.
    /// </summary>
    void OnEnable()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        timeStarted = true;
        isPaused = false;
        StaticVariables.startLevel = false;
        StaticVariables.curLevelEndlessToolTip = false;

        //Инициализация параметров
        Level = 0;

        wordCount = 2;

        clearDisplayedLetters();
        lettersInPlayField = new List<LetterObjectData>(); //Буквы в текущем слове

        time = 0;
        Score = 0;
        step = 0;

        resetResultBackgroundColor();
        progressBar.initMaxValue = wordCount;
        Progress = 0;

        ToolTips.SetActive(false);
        // Starts with one hint; the step 1 script sets this to 0 when it opens the hint popup.
        ToolTip = 1;
        firstWord = true;
        savePosition();
        setTutorialProgress(0);
        startNewWord();
    }

    private void savePosition()
    {
        firstPos = firstTextRT.localPosition;
        secondPos = secondTextRT.localPosition;
        thirdPos = thirdTextRT.localPosition;
        fourPos = fourTextRT.localPosition;
        fingerPos = fingerRectTransform.localPosition;
    }

    private void restorePosition()
    {
        firstTextRT.localPosition = firstPos;
        secondTextRT.localPosition = secondPos;
        thirdTextRT.localPosition = thirdPos;
        fourTextRT.localPosition = fourPos;
        fingerRectTransform.localPosition = fingerPos;
    }

    /// <summary>
    /// Builds the script for the current step, and both queues are started at the end. Step 0 taps
    /// every letter of the first word and releases the second queue, which slides the first text in
    /// and out. Step 1 taps four letters and then demonstrates Clear, the hint and Skip. In that
    /// step the four continueSecondMashine actions line up in order with the four StateWaitForEvent
    /// states of the second queue, and its two stateMashine.Continue actions line up with the two
    /// waits of the first queue. Step 2 taps the whole third word.
    /// </summary>
    private void prepareStateMashine()
    {
        switch (step)
        { 
            case 0:
                {
                    fingerRectTransform.SetAsLastSibling();
                    stateMashine.InitList();
                    initFingerTipStage(-1, false, true);                   
                    continueSecondMashine();

                    stateMashineSecond.InitList();
                    initStartTutorialText(stateMashineSecond, FirstTextObj, 1000.0f, firstTutorialMovement);
                    stateMashineSecond.AddState(new StateWaitForEvent());
                    initEndTutorialText(stateMashineSecond, FirstTextObj, 1000.0f, firstTutorialMovement);
                    stateMashineSecond.StartMashine();
                    break;
                }
            case 1:
                {
                    FirstTextObj.SetActive(false);
                    stateMashine.StopMashine();
                    stateMashineSecond.StopMashine();
                    stateMashine.Clear();
                    stateMashineSecond.Clear();
                    initFingerTipStage(4, true, true);

                    // After four taps the pointer presses Clear, which returns those letters to
                    // the field through OnClearText.
                    stateMashine.AddState(new StateMoveTransform(buttonClearRT.localPosition, 1000.0f, fingerRectTransform));
                    stateMashine.AddState(new StateClickDown(fingerRectTransform));
                    continueSecondMashine();

                    stateMashine.AddState(new StateAction(() => { OnClearText(); } ));
                    stateMashine.AddState(new StateMoveTransform(fingerPos, 1000.0f, fingerRectTransform));

                    stateMashine.AddState(new StateWaitForEvent());    

                    stateMashine.AddState(new StateMoveTransform(buttonToolTipRT.localPosition, 1000.0f, fingerRectTransform));
                    stateMashine.AddState(new StateClickDown(fingerRectTransform));
                    continueSecondMashine();
                    // Opening the hint spends it (ToolTip goes to 0), and every '#' in the meaning
                    // becomes a line break.
                    stateMashine.AddState(new StateAction(() => { ToolTips.SetActive(true); ToolTip = 0; toolTipsText.text = currentWordItem.meaning.Replace("#", "\r\n"); } ));
                    // The pointer is reparented into the hint popup so it draws above it. The
                    // StateChangeParent after the OK click moves it back under the letter panel.
                    stateMashine.AddState(new StateChangeParent(fingerRectTransform, ToolTipsTextParent.GetComponent<RectTransform>()));
                    stateMashine.AddState(new StateMoveTransform(fingerPos, 1000.0f, fingerRectTransform));
                    stateMashine.AddState(new StateWait(3.0f));
                    stateMashine.AddState(new StateMoveTransform(ToolTipsButtonOk.GetComponent<RectTransform>().localPosition, 1000.0f, fingerRectTransform));
                    stateMashine.AddState(new StateClickDown(fingerRectTransform));
                    stateMashine.AddState(new StateAction(() => { ToolTips.SetActive(false); }));
                    stateMashine.AddState(new StateChangeParent(fingerRectTransform, ballsPanelRT));
                    stateMashine.AddState(new StateMoveTransform(fingerPos, 1000.0f, fingerRectTransform));
                    continueSecondMashine();

                    stateMashine.AddState(new StateWaitForEvent());   

                    stateMashine.AddState(new StateMoveTransform(buttonSkipRT.localPosition, 1000.0f, fingerRectTransform));
                    stateMashine.AddState(new StateClickDown(fingerRectTransform));
                    continueSecondMashine();
                    // OnSkipWord raises step, so after the timeout prepareForNewWord builds the
                    // step 2 script.
                    stateMashine.AddState(new StateAction(() => { OnSkipWord(); } ));
                    stateMashine.AddState(new StateMoveTransform(fingerPos, 1000.0f, fingerRectTransform));


                    stateMashineSecond.Clear();
                    initStartTutorialText(stateMashineSecond, SecondTextObj, 1000.0f, secondTutorialMovement);
                    ShowMarkImageWithWait(buttonClearRT.localPosition);
                    initEndTutorialText(stateMashineSecond, SecondTextObj, 1000.0f, secondTutorialMovement);
                    initStartTutorialText(stateMashineSecond, ThirdTextObj, 1000.0f, thirdTutorialMovement);
                    stateMashineSecond.AddState(new StateEditGameObjectPos((GameObject obj, Vector2 pos) =>
                    {
                        obj.SetActive(true);
                        RectTransform rtrans = obj.GetComponent<RectTransform>();
                        rtrans.localPosition = pos;
                    }, MarkImage, buttonToolTipRT.localPosition));
                    stateMashineSecond.AddState(new StateWait(3.0f));
                    stateMashineSecond.AddState(new StateAction(() => { stateMashine.Continue(); }));
                    stateMashineSecond.AddState(new StateWaitForEvent());
                    stateMashineSecond.AddState(new StateAction(() => { MarkImage.SetActive(false); }));
                    stateMashineSecond.AddState(new StateAction(() => { ThirdTextObj.SetActive(false); }));
                    stateMashineSecond.AddState(new StateWaitForEvent());
                    initStartTutorialText(stateMashineSecond, FoursTextObj, 1000.0f, fourthTutorialMovement);
                    stateMashineSecond.AddState(new StateEditGameObjectPos((GameObject obj, Vector2 pos)=>
                    {
                        obj.SetActive(true);
                        RectTransform rtrans = obj.GetComponent<RectTransform>();
                        rtrans.localPosition = pos;
                    }, MarkImage, buttonSkipRT.localPosition));
                    stateMashineSecond.AddState(new StateWait(3.0f));
                    stateMashineSecond.AddState(new StateAction(() => { stateMashine.Continue(); }));
                    stateMashineSecond.AddState(new StateWaitForEvent());
                    stateMashineSecond.AddState(new StateAction(() => { MarkImage.SetActive(false); }));
                    initEndTutorialText(stateMashineSecond, FoursTextObj, 1000.0f, fourthTutorialMovement);
                    stateMashineSecond.StartMashine();
                    break;
                }
            case 2:
                {                    
                    // The second queue is stopped but not cleared. Only the first queue gets a new
                    // script, which starts with moving the pointer back under the letter panel.
                    stateMashine.StopMashine();
                    stateMashine.Clear();
                    stateMashineSecond.StopMashine();                   
                    stateMashine.AddState(new StateChangeParent(fingerRectTransform, ballsPanelRT));
                    initFingerTipStage(-1, true, true);
                    break;
                }
        }
        stateMashine.StartMashine();
    }

    

    /// <summary>
    /// Queues, in the first machine, an action that resumes the second machine at its next wait.
    /// </summary>
    private void continueSecondMashine()
    {
        stateMashine.AddState(new StateAction(() => { stateMashineSecond.Continue(); }));
    }

    /// <summary>
    /// For each placed letter in spelling order, queues a move from the previous point to the slot,
    /// a press, typing of the letter with its button destroyed, and a release. A number above 0
    /// limits the taps; for example, 4 on a six-letter word taps only the first four. -1 taps them
    /// all. Slot positions are read now, when the script is built, not when it runs.
    /// </summary>
    private void initFingerTipStage(int number, bool setOnTop, bool goToStart)
    {
        Vector2 check = fingerPos;
        Vector2 nextPos;
        int cnt = 0;

        foreach (LetterObjectData obj in lettersInPlayField)
        {
            if (number > 0 && cnt >= number)
                break;

            nextPos = new Vector2(buttonsPositionList[obj.position].x, buttonsPositionList[obj.position].y);
            stateMashine.AddState(new StateMoveTransform(check, nextPos, 1000.0f, fingerRectTransform));
            stateMashine.AddState(new StateClickDown(fingerRectTransform));
            stateMashine.AddState(new StateEditLetter((LetterObjectData letObjData) =>
                            {
                                OnFieldButtonClick();

                                AddLetterToText(letObjData.letter, letObjData.position, letObjData.color);
                                deleteLetterButton(letObjData.gameObject);
                            },
                            obj));
            stateMashine.AddState(new StateClickUp(fingerRectTransform));
            check = nextPos;
            ++cnt;
        }

        if (goToStart)
            stateMashine.AddState(new StateMoveTransform(check, fingerPos, 1000.0f, fingerRectTransform));

        if (setOnTop)
            fingerRectTransform.SetAsLastSibling();
    }   

    /// <summary>
    /// Reads the text's current position when the script is built. The matching end slide returns
    /// the text to that same point, so a later build starts from the home position again.
    /// </summary>
    private void initStartTutorialText(StateMashineTutorial stateMashine, GameObject textObject, float speed, float dx)
    {
        stateMashine.AddState(new StateEnableOnTop(textObject));
        RectTransform rect = textObject.GetComponent<RectTransform>();
        Vector2 pos = rect.localPosition;
        Vector2 needPos = pos + new Vector2(dx, 0);
        stateMashine.AddState(new StateMoveTransform(pos, needPos, speed, rect));
        rect.SetAsLastSibling();
    }

    /// <summary>
    /// Slides the text back from the offset to its starting point. The hide action always goes to
    /// stateMashineSecond, the field, and not to the passed queue; every call here passes that same
    /// queue.
    /// </summary>
    private void initEndTutorialText(StateMashineTutorial stateMashine, GameObject textObject, float speed, float dx)
    {
        RectTransform rect = textObject.GetComponent<RectTransform>();
        Vector2 pos = rect.localPosition;
        Vector2 needPos = pos + new Vector2(dx, 0);
        stateMashine.AddState(new StateMoveTransform(needPos, pos, speed, rect));
        stateMashineSecond.AddState(new StateAction(() => { textObject.SetActive(false); }));
    }

    /// <summary>
    /// Shows the marker at the given point, holds until the second queue is continued, then hides
    /// the marker.
    /// </summary>
    private void ShowMarkImageWithWait(Vector2 position)
    {
        stateMashineSecond.AddState(new StateEditGameObjectPos((GameObject obj, Vector2 pos) =>
        {
            obj.SetActive(true);
            RectTransform rtrans = obj.GetComponent<RectTransform>();
            rtrans.localPosition = pos;
        }, MarkImage, position));
        stateMashineSecond.AddState(new StateWaitForEvent());
        stateMashineSecond.AddState(new StateAction(() => { MarkImage.SetActive(false); }));
    }

    /// <summary>
    /// Tap feedback: plays the clip at the configured volume and vibrates, each only if enabled in
    /// GameSettings.
    /// </summary>
    private void OnFieldButtonClick()
    {
        if (GameSettings.getInstance().sfxEnable)
        {
            audioSource.PlayOneShot(audioSource.clip, GameSettings.getInstance().sfxVolume);
        }

        if (GameSettings.getInstance().vibrEnable)
            Vibration.Vibrate(40);
    }

    private void deleteLetterButton(GameObject obj)
    {
        Destroy(obj);
    }
    #endregion

    // Вернуть объекты в первоначальное состояние
    void OnDisable()
    {
        // The pointer may still sit under the hint popup from step 1, so it is reparented before
        // positions are restored.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        timeStarted = false;
        pauseTimer();
        stateMashine.StopMashine();
        fingerRectTransform.SetParent(ballsPanelRT);
        restorePosition();
        MarkImage.SetActive(false);
    }
    #region NewWordLogic
    /// <summary>Проверка состояния и выбор дальнейшего действия</summary>
    private void startNewWord()
    {
        // The first call only loads a word, because no answer exists yet to judge. Later calls
        // compare the typed text with Word: an exact match scores, an anagram is recorded and
        // scores, and anything else only turns the panel red and leaves the letters typed.
        if (firstWord)
        {
            firstWord = false;
            prepareForNewWord();
            return;
        }

        if (Word == WordOutput)
        {
            Progress++;
            step++;
            setResultBackgroundColorGreen();
            StartCoroutine(prepareForNewWordWithTimeout());
        }
        else if (wordAnagrams.Contains(WordOutput))
        {
            currentWordItem.anagram = WordOutput;
            Progress++;
            step++;
            setResultBackgroundColorBlue();
            StartCoroutine(prepareForNewWordWithTimeout());
        }
        else
        {
            Debug.Log(string.Format("Wrong word: {0} good: {1}", WordOutput, Word));
            setResultBackgroundColorRed();
        }
    }

    /// <summary> Корутина ожидания перед новым словом с учётом паузы </summary>
    private IEnumerator prepareForNewWordWithTimeout()
    {
        // Counts only unpaused time: elapsed equals time since load, minus the start time, minus
        // the paused spans. For example, with a timeout of 1.0, a pause from 0.3 s to 2.3 s adds
        // 2.0 to pauseTime, so the wait ends near 3.0 s. The local time shadows the field of the
        // same name.
        float time, startTime, pauseTime, pauseStartTime;
        bool startPause, stopPause;

        time = Time.timeSinceLevelLoad;
        float elapsedTime = 0f;
        pauseStartTime = 0f;
        startPause = true;
        stopPause = false;
        pauseTime = 0f;
        while (elapsedTime < newWordTimeout)
        {
            if (isPaused == false)
            {
                if (stopPause)
                {
                    pauseTime += Time.timeSinceLevelLoad - pauseStartTime;
                    startPause = true;
                    stopPause = false;
                }

                elapsedTime = Time.timeSinceLevelLoad - time - pauseTime;
            }
            else
            {
                if (startPause)
                {
                    pauseStartTime = Time.timeSinceLevelLoad;
                    stopPause = true;
                    startPause = false;
                }
            }
            yield return null;
        }

        resetResultBackgroundColor();
        // Once the scored words reach wordCount the screen is popped; otherwise the next word
        // loads.
        if (Progress == wordCount)
        {
            routerAdapter.Pop();
        }
        else
        {
            prepareForNewWord();
        }
    }

    /// <summary>
    /// getWord sets Word and spawns the buttons into the freshly cleared list before WordOutput is
    /// emptied, because the setter compares against Word.Length. The script for the new step is
    /// built last.
    /// </summary>
    private void prepareForNewWord()
    {
        letterStack.Clear();
        lettersInPlayField.Clear();
        getWord();
        WordOutput = string.Empty;
        prepareStateMashine();
    }

    private void resetTimer()
    {
        t1 = DateTime.Now;
    }

    private void pauseTimer()
    {
        t2 = DateTime.Now;
    }

    private void resumeTimer()
    {
        // Shifts the start forward by the paused gap so the elapsed time is kept. For example,
        // with t1 at 0 s, t2 at 20 s and a resume at 60 s, t1 becomes 40 s and 20 s still count as
        // elapsed.
        t1 = DateTime.Now - (t2 - t1);
    }

    private void getWord()
    {
        // Builds the word item for the current step from the localized arrays.
        currentWordItem = new WordItem(words[step], meanings[step]);
        Word = currentWordItem.word;
        resetTimer();
    }
    #endregion
    #region Pauses, exit
    /// <summary>
    /// Freezes both script queues, the Update clock and the new-word timeout, then opens the
    /// terminate dialog through the router.
    /// </summary>
    public void OnPause()
    {
        stateMashine.IsPaused = true;
        stateMashineSecond.IsPaused = true;
        isPaused = true;
        routerAdapter.Push(TerminateTutorialDialog);
    }

    public void OnResume()
    {
        stateMashine.IsPaused = false;
        stateMashineSecond.IsPaused = false;
        isPaused = false;
        routerAdapter.Pop();
    }

    /// <summary>
    /// Makes two Pop calls: one for the dialog that OnPause pushed and one for the entry below it.
    /// </summary>
    public void OnBreak()
    {
        routerAdapter.Pop();
        routerAdapter.Pop();
    }
    #endregion
    #region Buttons Logic
    public void OnClearText()
    {
        // Returns every typed letter to its slot, from last to first, and then empties the output.
        for (var i = letterStack.Count - 1; i >= 0; i--)
        {
            addLetterAsButtonInPosition(letterStack[i]);
            letterStack.RemoveAt(i);
        }

        WordOutput = string.Empty;
    }

    /// <summary>
    /// Shows the correct word by writing the label directly, which bypasses the WordOutput setter
    /// and so triggers no judging. step rises but Progress does not, so a skip never counts toward
    /// wordCount.
    /// </summary>
    public void OnSkipWord()
    {
        Debug.Log(string.Format("Skip word: {0}", Word));
        currentWordItem.result = WordItem.WordResult.SKIP;
        clearDisplayedLetters();
        resultText.text = currentWordItem.word;
        setResultBackgroundColorOrange();
        step++;
        StartCoroutine(prepareForNewWordWithTimeout());
    }
    #endregion
    #region App Pause
    void OnApplicationPause(bool pauseStatus)
    {
        // Going to the background pauses the tutorial unless StaticVariables.vungleStarted is set.
        if (pauseStatus && StaticVariables.vungleStarted == false)
            OnPause();
    }
    #endregion
    #region Utils
    private class MyButtonPosition
    {
        /// <summary>
        /// Local coordinates of a slot within its parent, which is the parent that
        /// addLetterAsButtonInPosition attaches new buttons to.
        /// </summary>
        public float x;
        public float y;
        public Transform parent;
        public MyButtonPosition(float x, float y, Transform parent) {
            this.x = x;
            this.y = y;
            this.parent = parent;
        }
    }
    /// <summary>Информация о букве</summary>
    private class LetterData
    {
        /// <summary>
        /// position is a slot index, and color is the colour requested at placement, which may be
        /// white; both are used to re-create the button.
        /// </summary>
        public char letter;
        public int position;
        public Color color;

        public LetterData(char letter, int position, Color color)
        {
            this.letter = letter;
            this.position = position;
            this.color = color;
        }
    }

    /// <summary>
    /// Ties a placed letter to its spawned button so that the tap script can destroy the button
    /// once the letter is typed.
    /// </summary>
    public class LetterObjectData
    {
        public char letter;
        public int position;
        public Color color;
        public GameObject gameObject;

        public LetterObjectData(char letter, int position, Color color, GameObject gameObject)
        {
            this.letter = letter;
            this.position = position;
            this.color = color;
            this.gameObject = gameObject;
        }
    }
    #endregion
}
