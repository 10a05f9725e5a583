/*
 * One row of the records table. Set fetches the Text and Image components on each call, then
 * writes the level, the score and the progress fill amount, which Records passes on a 0 to 1
 * scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordsCell : MonoBehaviour 
{
	public GameObject LevelValue;
	public GameObject ScoreValue;
	public GameObject ProgressSlider;
	

	private Text score;
	private Text level;
	private Image progress;

	public void Set(int levelVal, int scoreVal, float progressVal)
	{
		score = ScoreValue.GetComponent<Text> ();
		level = LevelValue.GetComponent<Text> ();
		progress = ProgressSlider.GetComponent<Image> ();

		level.text = levelVal.ToString ();
		score.text = scoreVal.ToString ();
		progress.fillAmount = progressVal;
	}	

	// Update is called once per frame
	private void Update () 
	{
	
	}
	// Use this for initialization
	private void Start () 
	{

	}
}
