using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ProgressBar))]
public class ChangeLevelProgressText : MonoBehaviour
{
    void Awake()
    {
        // The label comes from the LevelProgress key and is set once, on Awake.
        GetComponent<ProgressBar>().text = Localization.getInstance().Strings["LevelProgress"];
    }
    // Use this for initialization
    void Start () {
	    	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
