/*
 * Loads MainScene asynchronously and creates the GameSettings, PlayerPrefsEncypted and
 * RecordsTable singletons while it loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

    const string level = "MainScene";

    // Use this for initialization
    void Start ()
    {
        loadLevel(level);
    }

	public Text progressText;
	public Image progressImage;
	
    public void loadLevel(string name)
    {
        AsyncOperation async = Application.LoadLevelAsync(name);
        GameSettings.getInstance();
        PlayerPrefsEncypted.getInstance();
        RecordsTable.getInstance();

        StartCoroutine(loadLevelAsync(async));
    }

	IEnumerator loadLevelAsync(AsyncOperation async) {
		while (!async.isDone)
		{
			progressImage.fillAmount = async.progress;
			// The value is truncated, so a progress of 0.9 shows as "90%".
			progressText.text = ((int)(async.progress * 100)) + "%";
			yield return null;
		}
	}
}
