/*
 * Turns three buttons into a keypad for hidden codes, but only when StaticVariables.cheat is set.
 * Each press appends a digit to currentWord, and CheckCheat compares the whole typed sequence with
 * four stored codes. A match toggles saved ad removal, endless tooltips or the all-levels unlock,
 * or resets the rate prompt. OnEnable puts the about text back at its origin and clears the typed
 * sequence each time the dialog opens.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class AboutDialog : MonoBehaviour {
	public GameObject AboutText;
	public GameObject Button1;
	public GameObject Button2;
	public GameObject Button3;
	public GameObject AdMobObject;

	RectTransform aboutTextRT;
	StringBuilder currentWord;
	AdMob adMob;

	// Use this for initialization
	void Awake () {
		aboutTextRT = AboutText.GetComponent<RectTransform>();
		adMob = AdMobObject.GetComponent<AdMob>();
		currentWord = new StringBuilder();

		// The digit listeners are added only if the cheat flag is already on at Awake.
		if (StaticVariables.cheat) {
			Button1.GetComponent<Button>().onClick.AddListener(()=>{
				currentWord.Append("1");
				CheckCheat();
			});
			Button2.GetComponent<Button>().onClick.AddListener(()=>{
				currentWord.Append("2");
				CheckCheat();
			});
			Button3.GetComponent<Button>().onClick.AddListener(()=>{
				currentWord.Append("3");
				CheckCheat();
			});
		}
	}

	void CheckCheat() {
		string check = currentWord.ToString ();

		// The sequence must equal a code exactly and is cleared only on a match, so extra digits
		// typed before a code block it until OnEnable clears the sequence.
		if (check.Equals (StaticVariables.adsCheat)) {
			if (PlayerPrefsEncypted.getInstance ().removeAds) {
				PlayerPrefsEncypted.getInstance ().removeAds = false;
				adMob.EnableBanners ();
			} else {
				PlayerPrefsEncypted.getInstance ().removeAds = true;
				adMob.DisableBanners ();
			}
			PlayerPrefsEncypted.getInstance ().Save ();
			currentWord = new StringBuilder();

		} else if (check.Equals (StaticVariables.tooltipCheat)) {
			if (PlayerPrefsEncypted.getInstance ().endlessToolTips) {
				PlayerPrefsEncypted.getInstance ().endlessToolTips = false;
			} else {
				PlayerPrefsEncypted.getInstance ().endlessToolTips = true;
			}
			PlayerPrefsEncypted.getInstance ().Save ();
			currentWord = new StringBuilder();

		} else if (check.Equals (StaticVariables.allLevelsCheat)) {
			// A maxLevel one past StaticVariables.maxLevel marks every level unlocked; entering
			// the code again sets it back to 0.
			if (PlayerPrefsEncypted.getInstance ().maxLevel == StaticVariables.maxLevel + 1) {
				PlayerPrefsEncypted.getInstance ().maxLevel = 0;
			} else {
					PlayerPrefsEncypted.getInstance ().maxLevel = StaticVariables.maxLevel + 1;
			}
			PlayerPrefsEncypted.getInstance ().Save ();
			currentWord = new StringBuilder();
		} else if (check.Equals (StaticVariables.askRateCheat)) {
			// Unlike the toggles, this always sets the prompt to ASK with its level counter at 0,
			// and it saves GameSettings rather than the encrypted prefs.
			GameSettings.getInstance().askRate = GameSettings.AskRate.ASK;
			GameSettings.getInstance ().lastAskRateLevel = 0;
			GameSettings.getInstance ().Save ();
			currentWord = new StringBuilder();
		}

	}
	void OnEnable(){
		aboutTextRT.localPosition = Vector3.zero;
		currentWord = new StringBuilder();
	}

	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
