/*
 * Rating prompt pushed above the level-complete screen. Rate sets NEVER, saves and opens the store
 * page. Later records the current level so LevelPassed asks again after addLaterLevel more levels,
 * and Never sets NEVER. Both Later and Never then advance to the next level.
 */
using UnityEngine;

public class RateDialog : MonoBehaviour
{
	public GameObject RouterAdapterGameObject;
	private RouterAdapter routerAdapter;
	private void Awake ()
	{
		routerAdapter = RouterAdapterGameObject.GetComponent<RouterAdapter> ();
	}

	public void OnRate ()
	{
		GameSettings.getInstance().askRate = GameSettings.AskRate.NEVER;
		GameSettings.getInstance().Save();
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.wordsconstructor");
		routerAdapter.Pop();
	}
	public void OnLater ()
	{
		GameSettings.getInstance().askRate = GameSettings.AskRate.LATER;
		GameSettings.getInstance().lastAskRateLevel = StaticVariables.curLevel;
		GameSettings.getInstance().Save();
		StartNextLevel();
	}

	public void OnNever ()
	{
		GameSettings.getInstance().askRate = GameSettings.AskRate.NEVER;
		GameSettings.getInstance().Save();
		StartNextLevel();
	}
	/// <summary>
	/// Within maxLevel, a silent pop removes this dialog and an animated pop leaves the
	/// level-complete screen. Past the last level, three silent pops also unwind the screen beneath
	/// those.
	/// </summary>
	private void StartNextLevel()
	{
		StaticVariables.curLevel++;
		if (StaticVariables.curLevel <= StaticVariables.maxLevel) {
			routerAdapter.PopSilent();
			routerAdapter.Pop();
		} else {
			routerAdapter.PopSilent();
			routerAdapter.PopSilent();
			routerAdapter.PopSilent();
		}
	}

	/// <summary>
	/// Restores the initial asking state, so the prompt appears again from startAskRateLevel.
	/// </summary>
	public void OnRateReset ()
	{
		GameSettings.getInstance().askRate = GameSettings.AskRate.ASK;
		GameSettings.getInstance().lastAskRateLevel = 0;
		GameSettings.getInstance().Save();
	}
	// Use this for initialization
	private void Start ()
	{
	
	}
	
	// Update is called once per frame
	private void Update ()
	{
	
	}
}
