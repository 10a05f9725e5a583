/*
 * Runs one level of a word-assembly game. Each target word is scattered as letter balls over up to
 * 16 fixed slots, the player taps balls to build the word, and the word is judged once its length
 * matches. Level start and restart arrive through StaticVariables flags read in OnEnable and
 * Update, words and anagrams come from a DataService, and per-word results accumulate in
 * StaticVariables.wordsStatistic. Tapped letters live in letterStack so backspace and clear can
 * return each ball to its slot with its colour. When progress equals the level's word count, score
 * and unlocks are saved and the level-passed screen is pushed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.UI;

class GamePlay : MonoBehaviour {

    public GameObject LevelValue, TimeText, ScoreValue, ResultText, ToolTipsCount, ToolTipsCountText;
    public GameObject ProgressBar, BallPanel, PlayBallPrefab, AudioEffects;
    public GameObject BackspaceButton, RouterAdapter, LevelPassed, ToolTipDialog, BuyOrWatchAdv, ToolTipsText, PauseGameObject;
    public GameObject AdMobObject;
    private RouterAdapter routerAdapter;
    private AudioSource audioSource;

    private Text levelValue;
    private Text timeText;
    private Text scoreValue;
    private Text resultText;
    private Text toolTipsCountText;
    private ProgressBar progressBar;
    private Button[] ballList;
    private Image resultPanelImage;
    private Text toolTipsText;

    /// <summary>
    /// Elapsed level time in seconds, shown on timeText; Update advances it only while timeStarted
    /// is set and the game is not paused.
    /// </summary>
    private float time;
    private bool timeStarted;

    private int score;
    private string word;

    private int level;

    /// <summary>
    /// Words whose result was SKIP, replayed in a cycle once every level word has been shown;
    /// skipPos is the index of the next one to show.
    /// </summary>
    private List<SkipWord> skipWordsList = new List<SkipWord>();

    #region Fields for setting values
    /// <summary>
    /// Backing fields for the properties below, whose setters also push each value to its UI
    /// element.
    /// </summary>
    private string resultTextString;
    private int progressValue;
    private int toolTipsCount;
    #endregion

    private readonly System.Random random = new System.Random();

    /// <summary>
    /// Number of words that must be solved to finish the level, taken from GameHelper.GetWordCount
    /// for the level.
    /// </summary>
    private int wordCount;
    /// <summary>
    /// Alternative words from the database that are also accepted for the current word.
    /// </summary>
    private List<string> wordAnagrams;

    /// <summary>
    /// Letters tapped so far, in tap order, each with its source slot and ball colour so it can be
    /// restored.
    /// </summary>
    private readonly List<LetterData> letterStack = new List<LetterData>();

    private int progress;
    private DataService ds;
    /// <summary>
    /// Set by OnEnable so that the next startNewWord only loads a word instead of judging the empty
    /// output.
    /// </summary>
    private bool firstWord = false;
    /// <summary>
    /// True until the hint for the current word has been opened once; only that first opening costs
    /// a hint.
    /// </summary>
    private bool firstWordToolTip = false;
    /// <summary>
    /// Switches getWord from unseen level words to replaying skipped ones.
    /// </summary>
    private bool skipWords = false;
    private int skipPos = 0;

    private ToolTipDialog toolTipDialog;

    /// <summary>
    /// Seconds the result colour stays visible, with input blocked and timers stopped, before the
    /// next word or the level end.
    /// </summary>
    public float newWordTimeout = 1.0f;
    /// <summary>
    /// Sum of the rounded per-word times in milliseconds, published as StaticVariables.curTime at
    /// level end.
    /// </summary>
    private int totalTime;
    /// <summary>
    /// Seconds spent on the current word; getWord resets it and setStatistic rounds it.
    /// </summary>
    private float wordTime;

    /// <summary>
    /// Local mirror of StaticVariables.paused: pause() sets it and Update clears it when the global
    /// flag drops.
    /// </summary>
    private bool Paused = false;

    private WordItem currentWordItem;

    /// <summary>
    /// Local position and parent of one original ball button; its index in buttonsPositionList is
    /// the slot number used for letters.
    /// </summary>
    private class MyButtonPosition {
        public float x;
        public float y;
        public Transform parent;

        public MyButtonPosition(float x, float y, Transform parent) {
            this.x = x;
            this.y = y;
            this.parent = parent;
        }
    }

    /// <summary>
    /// Word and meaning of a skipped word, copied from its statistic entry for replay.
    /// </summary>
    private class SkipWord {

        public SkipWord(string word, string meaning) {
            Word = word;
            Meaning = meaning;
        }

        public string Word { get; set; }

        public string Meaning { get; set; }
    }

    /// <summary>
    /// One tapped letter: the character, the slot it came from and the colour its ball had.
    /// </summary>
    private class LetterData {
        public char letter;
        public int position;
        public Color color;

        public LetterData(char letter, int position, Color color) {
            this.letter = letter;
            this.position = position;
            this.color = color;
        }
    }

    private List<MyButtonPosition> buttonsPositionList;

    /// <summary>
    /// Palette from which each newly placed ball gets a random colour.
    /// </summary>
    private static Color[] colors = {
        new Color32(0, 161, 40, 255), //green
        new Color32(48, 82, 149, 255), //blue
	    new Color32(135, 61, 192, 255), //purple
	    new Color32(205, 116, 86, 255), //yellow
	    new Color32(176, 17, 48, 255), //red
	    new Color32(239, 167, 21, 255), //orange
        new Color32(0, 255, 255, 255), //aqua
	    new Color32(0, 191, 255, 255), //deepsky
        new Color32(30, 144, 255, 255), //dodger
	    new Color32(62, 95, 138, 255), //cobalt
	    new Color32(157, 161, 170, 255), //silver
        new Color32(128, 128, 128, 255), //gray
	    new Color32(255, 127, 80, 255), //coral
        new Color32(254, 254, 34, 255), //lemonfalvor
	    new Color32(255, 207, 72, 255), //amber
	    new Color32(210, 105, 30, 255), //chocolate
        new Color32(118, 255, 122, 255), //pixi
	    new Color32(190, 245, 116, 255), //malasagnia
	    new Color32(140, 203, 94, 255), //olive
	    new Color32(68, 148, 74, 255), //camo
        new Color32(255, 67, 164, 255), //wildsrtawberry
	    new Color32(218, 112, 214, 255), //whorchkid
	    new Color32(189, 51, 164, 255), //mediumvioletred
	    new Color32(153, 0, 102, 255), //veryberry
        new Color32(255, 73, 108, 255), //cranberry
	    new Color32(246, 74, 70, 255), //watermelon
	    new Color32(102, 0, 255, 255), //electric
	    new Color32(106, 90, 205, 255), //slateblue
    };


    private int Score {
        get {
            return score;
        }

        set {
            score = value;
            scoreValue.text = score.ToString();
        }
    }

    private int Level {
        get {
            return level;
        }

        set {
            level = value;
            levelValue.text = level.ToString();
        }
    }

    private string Word {
        get {
            return word;
        }

        set {
            word = value;
            displayWord(word);
        }
    }

    /// <summary>
    /// Current typed text. Setting it refreshes the label and shows backspace only when the text is
    /// not empty. Once the length reaches the target word's length it calls startNewWord to judge
    /// the text; otherwise it resets the panel colour, which also clears an earlier red.
    /// </summary>
    private string WordOutput {
        get {
            return resultTextString;
        }
        set {
            resultTextString = value;
            resultText.text = resultTextString;
            BackspaceButton.SetActive(!resultTextString.Equals(string.Empty));
            if (resultTextString.Length == Word.Length) {
                startNewWord();
            } else {
                resetResultBackgroundColor();
            }
        }
    }

    private int ToolTip {
        get {
            return toolTipsCount;
        }

        set {
            toolTipsCount = value;
            toolTipsCountText.text = toolTipsCount.ToString();
        }
    }

    private int Progress {
        get {
            return progressValue;
        }

        set {
            progressValue = value;
            progressBar.Value = progressValue;
        }
    }

    /// <summary>
    /// Hints are unlimited either permanently through the encrypted prefs or for the current level
    /// only.
    /// </summary>
    private bool unlimitedToolTips() {
        return PlayerPrefsEncypted.getInstance().endlessToolTips || StaticVariables.curLevelEndlessToolTip;
    }

    /// <summary>
    /// Caches components and records each ball button under BallPanel as a slot, in child order, so
    /// its list index becomes the slot number. Clicking one of these original buttons plays its
    /// burst animation.
    /// </summary>
    void Awake() {
        if (unlimitedToolTips()) {
            ToolTipsCount.SetActive(false);
        }
        levelValue = LevelValue.GetComponent<Text>();
        timeText = TimeText.GetComponent<Text>();
        scoreValue = ScoreValue.GetComponent<Text>();
        resultText = ResultText.GetComponent<Text>();
        toolTipsCountText = ToolTipsCountText.GetComponent<Text>();
        progressBar = ProgressBar.GetComponent<ProgressBar>();
        ballList = BallPanel.GetComponentsInChildren<Button>();
        // The second AudioSource, at index 1, supplies the tap sound clip.
        audioSource = AudioEffects.GetComponents<AudioSource>()[1];
        routerAdapter = RouterAdapter.GetComponent<RouterAdapter>();
        resultPanelImage = ResultText.GetComponentInParent<Image>();
        toolTipsText = ToolTipsText.GetComponent<Text>();

        buttonsPositionList = new List<MyButtonPosition>();
        foreach (Button b in ballList) {
            Animator anim = b.GetComponent<Animator>();
            b.onClick.AddListener(() => {
                OnFieldButtonClick();
                anim.Play("Burst");
            });
            RectTransform rectTransform = b.GetComponent<RectTransform>();
            buttonsPositionList.Add(new MyButtonPosition(rectTransform.localPosition.x, rectTransform.localPosition.y, b.transform.parent));
        }
        adMob = AdMobObject.GetComponent<AdMob>();
        toolTipDialog = ToolTipDialog.GetComponent<ToolTipDialog>();

    }

    /// <summary>
    /// Tap feedback: the sound at the configured volume and a vibration, each only when enabled in
    /// settings.
    /// </summary>
    private void OnFieldButtonClick() {
        if (GameSettings.getInstance().sfxEnable) {
            audioSource.PlayOneShot(audioSource.clip, GameSettings.getInstance().sfxVolume);
        }

        if (GameSettings.getInstance().vibrEnable) {
            Vibration.Vibrate(40);
        }
    }

    private void setResultBackgroundColorBlue() {
        resultPanelImage.color = new Color32(0, 103, 234, 180);
    }

    private void setResultBackgroundColorRed() {
        resultPanelImage.color = new Color32(242, 12, 32, 180);
    }

    private void setResultBackgroundColorGreen() {
        resultPanelImage.color = new Color32(0, 173, 0, 180);
    }

    private void resetResultBackgroundColor() {
        resultPanelImage.color = new Color32(3, 217, 214, 180);
    }

    private void setResultBackgroundColorOrange() {
        resultPanelImage.color = new Color32(195, 77, 10, 255);
    }

    public void Start() {

    }

    /// <summary>
    /// Puts each letter on a distinct random slot out of 16, retrying slots already taken;
    /// Color.white requests a random palette colour.
    /// </summary>
    private void displayWord(string word) {
        bool[] positions = new bool[16];
        foreach (char c in word) {
            int pos;
            do {
                pos = random.Next(16);
            } while (positions[pos]);
            positions[pos] = true;
            addLetterAsButtonInPosition(c, pos, Color.white);
        }
    }

    private void addLetterAsButtonInPosition(LetterData letterData) {
        addLetterAsButtonInPosition(letterData.letter, letterData.position, letterData.color);
    }

    /// <summary>
    /// Spawns a letter ball at a slot, ignoring slots outside buttonsPositionList. White means pick
    /// a random palette colour, while any other colour is kept, so a ball returned from letterStack
    /// looks as it did before. Tapping the ball appends its letter with its slot and colour to the
    /// output and then destroys the ball.
    /// </summary>
    private void addLetterAsButtonInPosition(char letter, int pos, Color color) {
        if (pos < 0 || pos >= buttonsPositionList.Count) {
            return;
        }
        GameObject child = Instantiate(PlayBallPrefab);
        child.transform.GetChild(0).GetComponent<Text>().text = letter.ToString();
        MyButtonPosition position = buttonsPositionList[pos];

        child.transform.SetParent(position.parent.transform);
        RectTransform rectTransform = child.GetComponent<RectTransform>();
        rectTransform.localPosition = new Vector2(position.x, position.y);
        rectTransform.localScale = new Vector3(1, 1, 1);

        Image imageStyle = child.GetComponent<Image>();
        if (color.Equals(Color.white)) {
            imageStyle.color = colors[random.Next(0, colors.Length)];
        } else {
            imageStyle.color = color;
        }


        child.GetComponent<Button>().onClick.AddListener(() => {
            OnFieldButtonClick();
            AddLetterToText(letter, pos, imageStyle.color);
            deleteLetterButton(child);
        });
    }

    private void deleteLetterButton(GameObject obj) {
        Destroy(obj);
    }

    /// <summary>
    /// Destroys every ball button under BallPanel except the original ones captured in Awake, which
    /// leaves only the slot templates.
    /// </summary>
    private void clearDisplayedLetters() {
        var curButtons = BallPanel.GetComponentsInChildren<Button>();
        for (int i = curButtons.Length - 1; i >= 0; i--) {
            if (!ballList.Contains(curButtons[i])) {
                Destroy(curButtons[i].gameObject);
            }
        }
    }

    /// <summary>
    /// Rebuilds the output from the whole stack and assigns it so that WordOutput's setter runs its
    /// length check.
    /// </summary>
    private void AddLetterToText(char letter, int pos, Color color) {
        letterStack.Add(new LetterData(letter, pos, color));
        StringBuilder sb = new StringBuilder();

        foreach (LetterData data in letterStack) {
            sb.Append(data.letter);
        }

        WordOutput = sb.ToString();
    }

    /// <summary>
    /// Undoes the last tap: recreates that ball at its slot with its colour, pops it and rebuilds
    /// the output. The backspace button is only visible while the output has letters.
    /// </summary>
    public void OnRemoveLastLetter() {
        int count = letterStack.Count - 1;
        addLetterAsButtonInPosition(letterStack[count]);
        letterStack.RemoveAt(count);
        StringBuilder sb = new StringBuilder();

        foreach (LetterData data in letterStack) {
            sb.Append(data.letter);
        }

        WordOutput = sb.ToString();
    }

    /// <summary>
    /// Polls global flags each frame: a restart request reruns OnEnable, the timers advance only
    /// while timing is on and the game is not paused, and the hint counter stays hidden while hints
    /// are unlimited.
    /// </summary>
    void Update() {
        if (StaticVariables.restartLevel) {
            OnEnable();
        }
        if (timeStarted && !StaticVariables.paused) {
            time += Time.deltaTime;
            timeText.text = GameHelper.GetTimeFormatted((long)time);
            wordTime += Time.deltaTime;
        }
        if (unlimitedToolTips()) {
            ToolTipsCount.SetActive(false);
        }

        if (StaticVariables.paused && !Paused) {
            pause();
        }

        if (!StaticVariables.paused && Paused) {
            Paused = false;
        }
    }

    /// <summary>
    /// Starts or restarts a level when StaticVariables requests it. A restart keeps the loaded
    /// words and word count and only removes spawned balls. A new start opens the dictionary
    /// database, loads the level's words, and derives the word count and reference score. Both
    /// paths then zero time, score and progress, clear the statistics and load the first word.
    /// </summary>
    void OnEnable() {
        timeStarted = true;
        if (StaticVariables.startLevel || StaticVariables.restartLevel) {
            if (StaticVariables.restartLevel) {
                StaticVariables.restartLevel = false;
                clearDisplayedLetters();
            } else {
                ds = new DataService(GameSettings.getInstance().getDictionaryDb());
                StaticVariables.startLevel = false;
                StaticVariables.curLevelEndlessToolTip = false;
                Debug.Log("Reset vungle");
                Level = StaticVariables.curLevel;
                InitLevelData(Level);
                wordCount = GameHelper.GetWordCount(Level);
                wordDefaultRecordScore = GameHelper.GetWordDefaultRecordScore(wordCount);
                clearDisplayedLetters();
            }
            if (!unlimitedToolTips()) {
                ToolTipsCount.SetActive(true);
            }

            time = 0f;
            Score = 0;
            totalTime = 0;
            StaticVariables.wordsStatistic.Clear();
            resetResultBackgroundColor();

            progressBar.initMaxValue = wordCount;
            progressBar.MaxValue = wordCount;
            Progress = 0;
            // Hints are a share of the word count, rounded down: with 10 words and a toolTipPart
            // of 0.3 the player gets 3 hints.
            ToolTip = (int)Math.Floor(wordCount * StaticVariables.toolTipPart);
            // Makes the following startNewWord load a word instead of judging.
            firstWord = true;

            skipWords = false;
            skipPos = 0;

            startNewWord();
        }
    }

    private List<WordItem> levelWords;
    private int wordDefaultRecordScore;
    private AdMob adMob;

    /// <summary>
    /// Wraps each noun row of the level in a WordItem together with its meaning.
    /// </summary>
    private void InitLevelData(int level) {
        IEnumerable<nouns> nouns = ds.GetLevel(level);
        levelWords = new List<WordItem>();

        foreach (nouns noun in nouns) {
            levelWords.Add(new WordItem(noun.noun, noun.meaning));
        }
    }

    /// <summary>
    /// Judges a complete output. An exact match scores GOOD, and an anagram in the list scores
    /// ANAGRAM and is recorded on the item. Both advance progress and continue after the timeout.
    /// Any other output only turns the panel red and leaves the letters for the player to remove.
    /// </summary>
    private void startNewWord() {
        if (firstWord) {
            firstWord = false;
            prepareForNewWord();
        } else {
            if (Word == WordOutput) {
                setStatistic(WordItem.WordResult.GOOD);
                Progress++;
                Debug.Log(string.Format("Good word: {0}", WordOutput));
                setResultBackgroundColorGreen();
                StartCoroutine(prepareForNewWordWithTimeout());
            } else if (wordAnagrams.Contains(WordOutput)) {
                setStatistic(WordItem.WordResult.ANAGRAM);
                currentWordItem.anagram = WordOutput;
                Progress++;
                Debug.Log(string.Format("Anagram word: {0} to: {1}", WordOutput, Word));
                setResultBackgroundColorBlue();
                StartCoroutine(prepareForNewWordWithTimeout());
            } else {
                Debug.Log(string.Format("Wrong word: {0} good: {1}", WordOutput, Word));
                setResultBackgroundColorRed();
            }

        }
    }

    /// <summary>
    /// Blocks UI input and stops the timers for newWordTimeout seconds so the result colour stays
    /// visible. It then ends the level once progress equals the word count, and otherwise loads the
    /// next word. Skipped words do not advance progress, so they must be solved later.
    /// </summary>
    private IEnumerator prepareForNewWordWithTimeout() {
        UIDisableInput.Enable(false);
        timeStarted = false;
        yield return new WaitForSeconds(newWordTimeout);
        timeStarted = true;
        UIDisableInput.Enable(true);
        resetResultBackgroundColor();
        if (Progress == wordCount) {
            endLevel();
        } else {
            prepareForNewWord();
        }
    }

    /// <summary>
    /// Order matters here: getWord sets Word first, so clearing the output compares its length
    /// against the new word and only resets the colour.
    /// </summary>
    private void prepareForNewWord() {
        letterStack.Clear();
        getWord();
        firstWordToolTip = true;
        WordOutput = string.Empty;
    }

    /// <summary>
    /// Scores with the word time rounded to whole seconds and stores that time in milliseconds: 7.6
    /// s becomes 8, which is stored as 8000 ms. The score comes from this interval and the word
    /// length.
    /// </summary>
    private void setStatistic(WordItem.WordResult result) {
        Debug.Log("Span = " + wordTime);
        int interval = Mathf.RoundToInt(wordTime);
        Debug.Log("Interval = " + interval);
        int score = GameHelper.GetScore(interval, word.Length);
        totalTime += 1000 * interval;
        Score += score;
        currentWordItem.time = 1000 * interval;
        currentWordItem.score = score;
        currentWordItem.result = result;
    }

    /// <summary>
    /// Clamps level progress to 100 and publishes score and time. It raises maxLevel when the next
    /// level is beyond it, and stores the score as the level record when it beats the current one.
    /// </summary>
    private void endLevel() {
        int levelProgress = GameHelper.GetLevelProgress(Score, wordDefaultRecordScore);
        if (levelProgress > 100) {
            levelProgress = 100;
        }
        StaticVariables.levelProgress = levelProgress;
        StaticVariables.curScore = Score;
        StaticVariables.curTime = totalTime;

        PlayerPrefsEncypted ppe = PlayerPrefsEncypted.getInstance();
        if (Level + 1 > ppe.maxLevel) {
            ppe.maxLevel = Level + 1;
            ppe.Save();
        }
        if (RecordsTable.getInstance().GetRecord(Level) < Score) {
            RecordsTable.getInstance().SetRecord(Level, Score);
        }


        newLevel();
    }

    /// <summary>
    /// Shows an interstitial first when AdMob allows one; the level-passed screen is pushed in both
    /// cases.
    /// </summary>
    private void newLevel() {
        if (adMob.IsPossibleToShowInterstitial()) {
            adMob.ShowInterstitial();
            showLevelCompleted();
        } else {
            showLevelCompleted();
        }
    }

    private void showLevelCompleted() {
        UIDisableInput.Enable(false);
        routerAdapter.PushAnimated(LevelPassed, ANIM_MODE.LEFT, 0.3f);
        UIDisableInput.Enable(true);
    }

    /// <summary>
    /// Picks the next word. Normally it draws at random from level words not yet in wordsStatistic,
    /// and each pick is appended there so it is not drawn again. When none remain, it collects the
    /// SKIP results into skipWordsList and switches to replay mode. In replay mode skipPos already
    /// points past the word just shown, so if that word was not skipped again it is removed at
    /// skipPos-1. For example, with [a, b, c], showing a sets skipPos to 1, solving a removes index
    /// 0, and b is shown next. Past the end, the cycle restarts at 0.
    /// </summary>
    private void getWord() {
        List<WordItem> levelWordsList = new List<WordItem>();
        if (!skipWords) {
            foreach (var item in levelWords) {
                if (!StaticVariables.wordsStatistic.Contains(item)) {
                    levelWordsList.Add(item);
                }
            }
            if (levelWordsList.Count == 0) {
                skipWordsList.Clear();
                StaticVariables.wordsStatistic.ForEach(item => {
                    if (item.result == WordItem.WordResult.SKIP) {
                        skipWordsList.Add(new SkipWord(item.word, item.meaning));
                    }
                });
                skipPos = 0;
                skipWords = true;
            }
        } else if (currentWordItem.result != WordItem.WordResult.SKIP) {
            skipWordsList.RemoveAt(--skipPos);
        }
        if (skipWords) {
            if (skipPos >= skipWordsList.Count) {
                skipPos = 0;
            }
            var nextItem = skipWordsList[skipPos++];
            currentWordItem = new WordItem(nextItem.Word, nextItem.Meaning);
        } else {
            currentWordItem = levelWordsList[random.Next(levelWordsList.Count)];
        }
        Word = currentWordItem.word;
        wordTime = 0;
        wordAnagrams = getAnagrams(Word);
        // A # in the stored meaning becomes a line break in the hint text.
        toolTipsText.text = currentWordItem.meaning.Replace("#", "\r\n");
        StaticVariables.wordsStatistic.Add(currentWordItem);
    }

    /// <summary>
    /// Collects the anagram strings the database returns for the word.
    /// </summary>
    private List<string> getAnagrams(string word) {
        List<string> res = new List<string>();
        IEnumerable<anagrams> anagrams = ds.GetAnagrams(word);

        foreach (anagrams anagram in anagrams) {
            res.Add(anagram.anagram);
        }
        return res;
    }

    /// <summary>
    /// The first hint opening for each word costs one hint unless hints are unlimited, and
    /// reopening it for the same word is free. With no hints left, the buy-or-watch dialog opens
    /// instead and the game is flagged as paused.
    /// </summary>
    public void OnToolTip() {
        if (toolTipsCount > 0 || unlimitedToolTips() || !firstWordToolTip) {
            if (!unlimitedToolTips() && firstWordToolTip) {
                ToolTip--;
                firstWordToolTip = false;
            }
            showToolTip();
        } else {
            showBuyOrWatchAdvDialog();
        }
    }

    private void showToolTip() {
        routerAdapter.Push(ToolTipDialog);
    }

    private void showBuyOrWatchAdvDialog() {
        pause();
        routerAdapter.Push(BuyOrWatchAdv);
    }

    private void pause() {
        Paused = true;
    }


    /// <summary>
    /// function for OnClick of Clear Button
    /// </summary>
    public void OnClearText() {
        // Returns the letters from last to first, recreating each ball in its slot with its
        // colour.
        for (int i = letterStack.Count - 1; i >= 0; i--) {
            addLetterAsButtonInPosition(letterStack[i]);
            letterStack.RemoveAt(i);
        }
        WordOutput = string.Empty;
    }

    /// <summary>
    /// Gives up the word: marks it SKIP, removes the balls and writes the answer straight to the
    /// label, bypassing WordOutput so it is not judged. letterStack is cleared when the next word
    /// is prepared.
    /// </summary>
    public void OnSkipWord() {
        Debug.Log(string.Format("Skip word: {0}", Word));
        currentWordItem.result = WordItem.WordResult.SKIP;
        clearDisplayedLetters();
        resultText.text = currentWordItem.word;
        setResultBackgroundColorOrange();
        StartCoroutine(prepareForNewWordWithTimeout());
    }

    /// <summary>
    /// When the app goes to the background and neither vungleStarted nor interstitialBanner is set,
    /// an open hint dialog is closed; otherwise the pause screen is pushed unless the buy dialog is
    /// showing. Every move to the background sets Paused.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus && !StaticVariables.vungleStarted && !StaticVariables.interstitialBanner) {
            if (ToolTipDialog.activeSelf) {
                toolTipDialog.ClosePanel();
            } else if (!BuyOrWatchAdv.activeSelf) {
                routerAdapter.Push(PauseGameObject);
            }
        }
        if (pauseStatus) {
            pause();
        }
    }
}
