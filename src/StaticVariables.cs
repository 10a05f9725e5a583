/*
 * Global mutable state shared between screens. It holds the current level, score and progress,
 * plus flags that screens set before popping back to gameplay. It also holds ad identifiers,
 * per-language file names and the rate prompt thresholds.
 */
using UnityEngine;
using System.Collections.Generic;

public static class StaticVariables
{

	public const string VUNGLE_ANDROID_APP_ID = "<VUNGLE_ANDROID_APP_ID>";
	public const string VUNGLE_IOS_APP_ID = "<VUNGLE_IOS_APP_ID>";

	public const string ADMOB_BOTTOM_BANNER_ID = "<ADMOB_BOTTOM_BANNER_ID>";
	public const string ADMOB_PAUSE_BANNER_ID = "<ADMOB_PAUSE_BANNER_ID>";
	public const string ADMOB_INTERSTITIAL_BANNER_ID = "<ADMOB_INTERSTITIAL_BANNER_ID>";

	public static int curLevel;
	public static int curScore;
	public static int curTime;
	public static List<WordItem> wordsStatistic = new List<WordItem>();
	public static string wordText;
	public static string anagramText;
	public static string translationText;
	/// <summary>
	/// LevelPassed compares this against 33.33 and 66.66 to choose the medal sprite tier.
	/// </summary>
	public static int levelProgress;
	/// <summary>
	/// These arrays run in parallel by language index: index 0 is English and index 1 is Russian in
	/// all three.
	/// </summary>
	public static string[] dictionaryLanguages = {"English", "Russian"};
	public static string[] dbName = {"en.db", "ru.db"};
	public static string[] translationDbName = {"en_ru.db", "ru_en.db"};
	public static int[] tutorialLengths = {51, 53};
	public static bool curLevelEndlessToolTip = false;
	/// <summary>
	/// Once curLevel passes this, LevelPassed and RateDialog pop extra screens instead of returning
	/// to gameplay.
	/// </summary>
	public static int maxLevel = 100;
	public static bool vungleStarted = false;
	public static bool paused = false;
	/// <summary>
	/// LevelPassed and LevelsAdapter set startLevel, and PauseController sets restartLevel, before
	/// handing control back to gameplay.
	/// </summary>
	public static bool startLevel = true;
	public static bool restartLevel = false;

	public static float toolTipPart = 0.5f;

	public static bool interstitialBanner = false;

	public static bool cheat = true;
	public static string adsCheat = "213133";
	public static string tooltipCheat = "131223";
	public static string allLevelsCheat = "332113";
	public static string askRateCheat = "132312";

	/// <summary>
	/// LevelPassed.OnNextLevel first asks for a rating at startAskRateLevel. After Later, it asks
	/// again addLaterLevel levels past the deferred level.
	/// </summary>
	public static int startAskRateLevel = 5;
	public static int addLaterLevel = 5;
}
