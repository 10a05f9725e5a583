/*
 * On each enable, rebuilds the records table. It destroys the old rows and adds one RecordsCell
 * per stored level in ascending level order. It shows the average score and average progress, and
 * sizes the panel at 100 units of height per row.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Records : MonoBehaviour
{
	public GameObject AverageValue;
	public GameObject AverageProgress;
	public GameObject TablePanel;
	public GameObject RecordsCell;
	
	private Text average;
	private Image progress;

	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
	
	}
	private void Awake ()
	{
		average = AverageValue.GetComponent<Text> ();
		progress = AverageProgress.GetComponent<Image> ();
	}

	public void OnEnable ()
	{
		var childs = new List<GameObject> ();
		
		foreach (Transform child in TablePanel.transform) {
			childs.Add (child.gameObject);
		}
		childs.ForEach (child => Destroy (child));

		GameObject go;
		var recordTable = RecordsTable.getInstance ().GetRecordTable ();
		int scoreSum = 0;
		int levelSum = 0;
		float progressSum = 0;
		float progr;
		foreach (int lvl in recordTable.Keys) {
			go = Instantiate (RecordsCell);
			var r = go.GetComponent<RecordsCell>();

			var sc = recordTable [lvl];
			// The level progress value is divided by 100 to give an Image fill amount.
			progr = (float)(GameHelper.GetLevelProgressForLevel(sc, lvl) / 100d);
			r.Set (lvl, sc, progr);

			go.transform.SetParent (TablePanel.transform, false);

			progressSum += progr;
			scoreSum += sc;
			levelSum++;
		}

		// Averages are truncated: scores 300 and 451 give 375. An empty table shows "0" and zero
		// fill, which avoids dividing by zero.
		average.text = levelSum > 0 ? ((int)(scoreSum * 1d / levelSum)).ToString () : "0";
		progress.fillAmount = levelSum > 0 ? (float)(progressSum * 1d / levelSum) : 0f;
		
		var sizeY = levelSum * 100;
		((RectTransform)TablePanel.transform).SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, sizeY);
	}
}
