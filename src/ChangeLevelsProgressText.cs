/*
 * On each enable, shows how many levels are passed, both as an image fill amount and as a
 * localized "passed/total" label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeLevelsProgressText : MonoBehaviour
{
    public Image progressImage;
    public Text progressText;
    void Awake()
    {

    }

    void OnEnable()
    {
		// The stored maxLevel minus one counts as passed; for example, 6 gives 5.
		int passedLevels = PlayerPrefsEncypted.getInstance().maxLevel - 1 ; 
		int totalLevels = StaticVariables.maxLevel;
        
		// For example, 5 passed out of 20 total gives a fill of 0.25 and a label ending in "5/20".
		progressImage.fillAmount = (float)passedLevels / totalLevels;
        progressText.text = Localization.getInstance().Strings["LevelsPassed"] + " " + passedLevels + "/" + totalLevels;
    }
    // Use this for initialization
    void Start () {
	    	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
