/*
 * Runs the level-complete screen. On each enable it picks a sprite tier from the level progress
 * and shows the level number and the score. After OnFirstOpenEvent the score counts up with an
 * animation and a sound; otherwise it is shown at once. The buttons replay the level, slide in
 * translation or statistics panels, or go on to the next level. Going on may first push the rate
 * dialog, depending on GameSettings, StaticVariables thresholds and a connectivity check. All
 * navigation goes through the RouterAdapter fetched in Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelPassed : MonoBehaviour,IRouteHandler
{
	public GameObject RouterAdapterGameObject;
	public GameObject GamePlayObject;

	public GameObject ImageMedal;
	public GameObject ImageSpicaLeft;
	public GameObject ImageSpicaRight;
	public GameObject ImageBannerLeft;
	public GameObject ImageBannerRight;

	public GameObject ScoreValue;
	public GameObject LevelValue;
	public GameObject Award;
	public GameObject TranslationPanel;
	public GameObject StatisticsPanel;

	public Sprite[] sprites;

	public GameObject RateDialog;


	#region Private Variables

	private RouterAdapter routerAdapter;

	private AudioSource audioSource;

	private Image imageMedal;
	private Image imageSpicaLeft;
	private Image imageSpicaRight;
	private Image imageBannerLeft;
	private Image imageBannerRight;

	private Text score;
	private Text level;
	private Animator awardAnimator;
	private bool animationEnabled = false;
	#endregion

	private void Start ()
	{
	
	}

	private void Awake ()
	{
		routerAdapter = RouterAdapterGameObject.GetComponent<RouterAdapter> ();

		imageMedal = ImageMedal.GetComponent<Image> ();
		imageSpicaLeft = ImageSpicaLeft.GetComponent<Image> ();
		imageSpicaRight = ImageSpicaRight.GetComponent<Image> ();
		imageBannerLeft = ImageBannerLeft.GetComponent<Image> ();
		imageBannerRight = ImageBannerRight.GetComponent<Image> ();

		score = ScoreValue.GetComponent<Text> ();
		level = LevelValue.GetComponent<Text> ();
		awardAnimator = Award.GetComponent<Animator> ();
		audioSource = GetComponent<AudioSource> ();
	}

	public void OnFirstOpenEvent ()
	{
		animationEnabled = true;
	}

	public void OnEnable ()
	{
		// num selects a block of four sprites: progress above 66.66 gives 0, above 33.33 gives 4,
		// and otherwise 8. So sprites needs at least 12 entries. Example: progress 50 gives num 4,
		// so the medal is 4, the spicas are 5 and 6, and both banners are 7.
		var num = 8;
		if (StaticVariables.levelProgress > 66.66)
			num = 0;
		else if (StaticVariables.levelProgress > 33.33)
			num = 4;

		imageMedal.sprite = sprites [num];
		imageSpicaLeft.sprite = sprites [1 + num];
		imageSpicaRight.sprite = sprites [2 + num];
		imageBannerLeft.sprite = sprites [3 + num];
		imageBannerRight.sprite = sprites [3 + num];

		level.text = StaticVariables.curLevel.ToString ();

		// The flag is one-shot: OnFirstOpenEvent sets it and this branch clears it. Later enables,
		// such as returning from the translation panel, show the final score without replaying the
		// animation.
		if (animationEnabled) {
			awardAnimator.Play ("AwardAnimation");
			StartCoroutine (UpdateScore (3f));
			animationEnabled = false;

			if (GameSettings.getInstance().sfxEnable){
				audioSource.PlayOneShot(audioSource.clip, GameSettings.getInstance().sfxVolume);
			}
		} else {
			score.text = StaticVariables.curScore.ToString ();
		}
	}

	/// <summary>
	/// Each frame the shown score is curScore times the fraction of duration elapsed. Example:
	/// duration 3, curScore 300, after 1.5 s gives 0.5 and 150. The last pass can overshoot 1, so
	/// the exact score is written after the loop.
	/// </summary>
	private IEnumerator UpdateScore (float duration)
	{
		var time = Time.timeSinceLevelLoad;
		var elapsedTime = 0f;
		while (elapsedTime < 1f) {
			elapsedTime = (Time.timeSinceLevelLoad - time) / duration;
			score.text = Mathf.RoundToInt (StaticVariables.curScore * elapsedTime).ToString ();

			yield return null;
		}
		score.text = StaticVariables.curScore.ToString ();
	}

	private void Update ()
	{
	}

	public void OnNextLevel ()
	{
		StaticVariables.startLevel = true;
		// LATER asks again once curLevel reaches lastAskRateLevel plus addLaterLevel (deferred at
		// level 7 with 5 gives level 12). ASK asks from startAskRateLevel onward, and any other
		// value never asks. The dialog is pushed only if the connectivity request succeeds;
		// otherwise play continues.
		switch (GameSettings.getInstance().askRate)
		{
		case GameSettings.AskRate.LATER:
			if (StaticVariables.curLevel>=GameSettings.getInstance().lastAskRateLevel+StaticVariables.addLaterLevel)
			{
				StartCoroutine(checkInternetConnection((isConnected) => {
					if (isConnected)
						routerAdapter.Push(RateDialog);
					else
						StartNextLevel();
				}));
			} else
			{
				StartNextLevel();
			}
			break;
		case GameSettings.AskRate.ASK:
			if (StaticVariables.curLevel>=StaticVariables.startAskRateLevel)
			{
				StartCoroutine(checkInternetConnection((isConnected) => {
					if (isConnected)
						routerAdapter.Push(RateDialog);
					else
						StartNextLevel();
				}));
			} else
			{
				StartNextLevel();
			}
			break;
		default:
			StartNextLevel();
			break;
		}
	}

	/// <summary>
	/// While curLevel stays within maxLevel, one animated pop leaves this screen. Past the last
	/// level, two silent pops unwind this screen and the one beneath it.
	/// </summary>
	private void StartNextLevel()
	{
		StaticVariables.curLevel++;
		if (StaticVariables.curLevel <= StaticVariables.maxLevel) {
			routerAdapter.Pop ();
		} else {
			routerAdapter.PopSilent();
			routerAdapter.PopSilent();
		}
	}

	/// <summary>
	/// The callback runs after the request finishes, on a later frame. A non-null error reports
	/// false, and anything else reports true.
	/// </summary>
	private IEnumerator checkInternetConnection(System.Action<bool> action){
		WWW www = new WWW("http://connectivity.example");
		yield return www;
		if (www.error != null) {
			action(false);
		}
		else {
			action(true);
		}
	}
	/// <summary>
	/// Replays the level without changing curLevel; startLevel tells the screen beneath to start it
	/// afresh.
	/// </summary>
	public void OnReplayLevel ()
	{
		StaticVariables.startLevel = true;
		routerAdapter.Pop ();
	}

	public void OnTanslate ()
	{
		routerAdapter.PushAnimated (TranslationPanel, ANIM_MODE.RIGHT, 0.3f);
	}

	public void OnStatistics ()
	{
		routerAdapter.PushAnimated (StatisticsPanel, ANIM_MODE.RIGHT, 0.3f);
	}
}
