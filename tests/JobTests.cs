/*
 * Drives the game end to end through Engine and Host. Each test starts the scene, then clicks,
 * drags and spells by object name and advances frames. It then checks the top screen, label texts,
 * result colours, saved preferences, files under the data folder and log lines. Game state lives
 * in statics and singletons such as StaticVariables, PlayerPrefsEncypted and GameSettings, which
 * tests also set directly to steer the game. Engine.Frame runs one frame, so a passing state can
 * be read. Host.Settle lets it run on until the next screen is on top.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, through the scene that example/ builds.</summary>
public class JobTests : Play
{
	/// <summary>
	/// Keys must be the first word of level 1, because tests index this map with Word(); any other
	/// first word throws KeyNotFoundException.
	/// </summary>
	static readonly Dictionary<string, string> anagrams = new Dictionary<string, string> { { "lemon", "melon" }, { "heart", "earth" }, { "cat", "act" } };

	/// <summary>Spells all but the last letter, then taps the last one and runs a single frame.</summary>
	static void SpellHeld(string word)
	{
		// The last letter is tapped on its own and only one frame is run, so the caller can read
		// the result colour before Host.Settle moves the game on. A one-letter word spells nothing
		// here and only taps.
		Spell(word.Substring(0, word.Length - 1));
		Assert.True(Engine.Click(Find(word.Substring(word.Length - 1))));
		Engine.Frame();
	}

	static List<string> Labels(string name)
	{
		// Only active objects that carry a Text count. The order follows Engine.ActiveObjects, so
		// callers that need a fixed order sort the result.
		return Engine.ActiveObjects().Where(go => go.name == name && go.GetComponent<Text>() != null).Select(go => go.GetComponent<Text>().text).ToList();
	}

	[Fact]
	public void Start_shows_loading_progress_then_the_main_menu()
	{
		// Starts step by step so that the loop below can read the progress text on every frame of
		// the Loading scene.
		ResetStatics();
		Engine.Reset();
		Host.Start();
		var seen = new List<string>();
		// At most 50 frames are run, and the loop stops as soon as the scene is no longer Loading.
		for (int i = 0; i < 50 && Engine.SceneName == "Loading"; i++)
		{
			Engine.Frame();
			GameObject progress = GameObject.Find("Loading/ProgressText");
			// The label may not exist yet on some frames; the Object bool conversion is false for
			// null or destroyed objects.
			if (progress)
				seen.Add(progress.GetComponent<Text>().text);
		}
		Assert.Contains("40%", seen);
		// The step is 1/targetFrameRate in the Time stub, so 1/15 ≈ 0.06667 shows the game set 15
		// frames per second.
		Assert.Equal(1f / 15, Time.deltaTime, 5);
		Host.Settle();
		Assert.Equal("MainMenu", Top);
		Assert.Equal("Play", TextOf("PlayButtonLabel"));
	}

	[Fact]
	public void Navigate_slides_screens_blocks_input_and_goes_back_to_the_exit_dialog()
	{
		Start();
		// Two frames into the slide, input is blocked, so the second click is refused and returns
		// false.
		Assert.True(Engine.Click(Find("PlayButton")));
		Engine.Frame();
		Engine.Frame();
		Assert.False(Engine.InputEnabled);
		Assert.False(Engine.Click(Find("RecordsButton")));
		Host.Settle();
		Assert.Equal("Levels", Top);
		// After settling, the page that slid out is deactivated, not merely moved.
		Assert.False(GameObject.Find("Canvas/Pages/MainMenu").activeSelf);
		Back();
		Assert.Equal("MainMenu", Top);
		Assert.Equal(0f, GameObject.Find("Canvas/Pages/MainMenu").transform.localPosition.x, 2);
		// Each screen is opened from the main menu and left with Back, which must return to
		// MainMenu every time.
		foreach (string screen in new[] { "Records", "Shop", "Options", "Dictionaries", "About" })
		{
			Click(screen + "Button");
			Assert.Equal(screen, Top);
			Back();
		}
		// Back on the main menu itself opens the exit dialog.
		Back();
		Assert.Equal("ExitDialog", Top);
		Click("Yes");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void Levels_lists_open_and_locked_levels_and_pages_follow_a_swipe()
	{
		Start();
		// Set before the Levels screen opens, so it builds buttons 1 to 3 as open.
		PlayerPrefsEncypted.getInstance().maxLevel = 3;
		Click("PlayButton");
		Assert.Equal(new[] { "1", "2", "3" }, Labels("Label"));
		// 3 open plus 97 locked is 100 level buttons; "passed 2/100" is maxLevel 3 minus one.
		Assert.Equal(97, Engine.ActiveObjects().Count(go => go.name == "LevelLocked(Clone)"));
		Assert.Equal("1/7", TextOf("PageLabel"));
		Assert.Equal("Levels passed 2/100", TextOf("LevelsProgressText"));
		Back();
		Click("PlayButton");
		// Reopening the screen must not subscribe a second handler, or one tap would start the
		// level twice.
		Assert.Single(Component<LevelsView>("Canvas/Pages/Levels/LevelsView").OnLevelSelected.GetInvocationList());
		// A long drag of -700 turns to page 2, while the short drag of 40 below is taken as a tap
		// and opens level 2.
		Assert.True(Engine.Drag(Find("2"), -700));
		Host.Settle();
		Assert.Equal("2/7", TextOf("PageLabel"));
		Assert.True(Engine.Drag(Find("2"), 40));
		Host.Settle();
		Assert.Equal("GamePlay", Top);
		Assert.Equal(2, StaticVariables.curLevel);
	}

	[Fact]
	public void Play_a_level_checks_words_anagrams_skips_and_saves_the_result()
	{
		Start();
		StartLevel(1);
		// Each result state is identified by its exact Color32, so a palette change breaks these
		// asserts.
		Assert.Equal(new Color32(3, 217, 214, 180), ResultColor());
		string first = Word();
		// The reversed first word (e.g. "nomel") is spelled as a word that does not count.
		string reversed = new string(first.Reverse().ToArray());
		Spell(reversed);
		Assert.Equal(new Color32(242, 12, 32, 180), ResultColor());
		// The Handheld stub logs "Vibrate", so this shows a wrong word vibrates.
		Assert.Contains("Vibrate", logs);
		Click("ClearButton");
		Assert.Equal(first.Length, Letters().Count);
		Assert.Equal("", TextOf("ResultText"));
		Click(first.Substring(0, 1));
		// One letter followed by Backspace must put every letter back on the board.
		Click("Backspace");
		Assert.Equal(first.Length, Letters().Count);
		// The anagram counts as the current word; progress then reads 1/3.
		SpellHeld(anagrams[first]);
		Assert.Equal(new Color32(0, 103, 234, 180), ResultColor());
		Host.Settle();
		Assert.Equal("Level progress 1/3", TextOf("ProgressText"));

		string skipped = Word();
		// Skips with one frame rather than settling, so the revealed word and its colour can be
		// read before the next word loads.
		Assert.True(Engine.Click(Find("SkipButton")));
		Engine.Frame();
		Assert.Equal(new Color32(195, 77, 10, 255), ResultColor());
		Assert.Equal(skipped, TextOf("ResultText"));
		Host.Settle();
		SpellHeld(Word());
		Assert.Equal(new Color32(0, 173, 0, 180), ResultColor());
		Host.Settle();
		// The skipped word comes back after the other word is found.
		Assert.Equal(skipped, Word());
		PlayThrough();
		// Passing level 1 opens level 2, and the score is stored as the level's record.
		Assert.Equal(2, PlayerPrefsEncypted.getInstance().maxLevel);
		Assert.Equal(StaticVariables.curScore, RecordsTable.getInstance().GetRecord(1));
		Assert.True(StaticVariables.curScore > 0);
		Assert.Equal(4, StaticVariables.wordsStatistic.Count);

		Click("ReplayButton");
		Spell(Word());
		Host.Settle();
		Click("SkipButton");
		// Skipping twice in a row leaves one word, and skipping that last word shows the same word
		// again.
		Click("SkipButton");
		Spell(Word());
		Host.Settle();
		string skippedTwice = Word();
		Click("SkipButton");
		Assert.Equal(skippedTwice, Word());
		PlayThrough();
	}

	[Fact]
	public void Hints_cost_one_per_word_then_offer_the_video_and_endless_hints_hide_the_counter()
	{
		Start();
		StartLevel(1);
		// One hint is available at the start, and opening it brings the count to 0.
		Assert.Equal("1", TextOf("ToolTipsCountText"));
		Click("HintButton");
		Assert.Equal("ToolTipDialog", Top);
		string hint = TextOf("ToolTipsText");
		Assert.DoesNotContain("#", hint);
		Assert.NotEmpty(hint);
		Assert.Equal("0", TextOf("ToolTipsCountText"));
		Click("ToolTipOk");
		// A second hint for the same word still opens, although the count is 0, so one word costs
		// one hint.
		Click("HintButton");
		Assert.Equal("ToolTipDialog", Top);
		Click("ToolTipOk");
		Click("SkipButton");
		// On the next word with no hints left, the buy or watch dialog appears. Offline its watch
		// button is disabled.
		Click("HintButton");
		Assert.Equal("BuyOrWatchAdv", Top);
		Assert.False(Find("WatchButton").GetComponent<Button>().interactable);
		Click("BuyOrWatchClose");
		// One frame is enough for the game to notice the flag and hide the counter.
		PlayerPrefsEncypted.getInstance().endlessToolTips = true;
		Engine.Frame();
		Assert.False(GameObject.Find("Canvas/Pages/GamePlay/ToolTipsCount").activeSelf);
		Click("HintButton");
		Assert.Equal("ToolTipDialog", Top);
	}

	[Fact]
	public void Watching_a_video_online_makes_hints_endless_for_the_level()
	{
		// With Online set, watching is allowed. The Vungle stub ends the video on the next frame,
		// and then the hint dialog opens.
		Online();
		Start();
		StartLevel(1);
		Click("HintButton");
		Click("ToolTipOk");
		Click("SkipButton");
		Click("HintButton");
		Assert.Equal("BuyOrWatchAdv", Top);
		Assert.True(Find("WatchButton").GetComponent<Button>().interactable);
		Click("WatchButton");
		Assert.Equal("ToolTipDialog", Top);
		Assert.True(StaticVariables.curLevelEndlessToolTip);
		Assert.False(GameObject.Find("Canvas/Pages/GamePlay/ToolTipsCount").activeSelf);
	}

	[Fact]
	public void Level_result_shows_medal_and_counted_score_and_moves_on()
	{
		Start();
		StartLevel(1);
		PlayThrough();
		LevelPassed passed = Component<LevelPassed>("Canvas/Pages/LevelPassed");
		// The medal sprite is picked by levelProgress: above 66.66 gives index 0, above 33.33
		// gives 4, else 8 (e.g. 50 gives 4).
		int group = StaticVariables.levelProgress > 66.66 ? 0 : StaticVariables.levelProgress > 33.33 ? 4 : 8;
		Assert.Same(passed.sprites[group], Component<Image>("Canvas/Pages/LevelPassed/ImageMedal").sprite);
		Assert.Equal("1", TextOf("PassedLevel"));
		// The shown score counts up. It is below the final score at first and reaches it after
		// Host.Run(3).
		Assert.True(int.Parse(TextOf("PassedScore")) < StaticVariables.curScore);
		Host.Run(3);
		Assert.Equal(StaticVariables.curScore.ToString(), TextOf("PassedScore"));
		Click("NextButton");
		Assert.Equal("GamePlay", Top);
		Assert.Equal("2", TextOf("LevelValue"));
		PlayThrough();
		Click("ReplayButton");
		Assert.Equal("GamePlay", Top);
		Assert.Equal("2", TextOf("LevelValue"));
		PlayThrough();
		Back();
		Assert.Equal("Levels", Top);
		Click("2");
		PlayThrough();
		// With the current level at the last level, Next has nowhere to go and returns to Levels.
		StaticVariables.curLevel = StaticVariables.maxLevel;
		Click("NextButton");
		Assert.Equal("Levels", Top);
	}

	[Fact]
	public void Rate_prompt_opens_online_from_its_level_and_remembers_the_answer()
	{
		Online();
		Start();
		// Makes the rate prompt due from level 1, so the first Next opens it.
		StaticVariables.startAskRateLevel = 1;
		StartLevel(1);
		PlayThrough();
		Click("NextButton");
		Assert.Equal("RateDialog", Top);
		Click("LaterButton");
		Assert.Equal("GamePlay", Top);
		Assert.Equal(GameSettings.AskRate.LATER, GameSettings.getInstance().askRate);
		Assert.Equal(1, GameSettings.getInstance().lastAskRateLevel);
		// After Later on level 1, the next pass goes straight on to level 3 without asking.
		PlayThrough();
		Click("NextButton");
		Assert.Equal("GamePlay", Top);
		Assert.Equal(3, StaticVariables.curLevel);
		// Forcing ASK brings the prompt back. Rate logs the store address through the OpenURL stub
		// and then stores NEVER.
		GameSettings.getInstance().askRate = GameSettings.AskRate.ASK;
		PlayThrough();
		Click("NextButton");
		Click("RateButton");
		Assert.Contains(logs, l => l.StartsWith("OpenURL https://play.google.com/store/apps/details"));
		Assert.Equal(GameSettings.AskRate.NEVER, GameSettings.getInstance().askRate);
		Assert.Equal("LevelPassed", Top);
	}

	[Fact]
	public void Statistics_list_each_word_and_an_anagram_row_opens_both_words()
	{
		Start();
		StartLevel(1);
		string first = Word();
		// Finding the first word through its anagram gives the statistics an anagram row to click.
		Spell(anagrams[first]);
		PlayThrough();
		Click("StatisticsButton");
		Assert.Equal("Statistics", Top);
		Assert.Equal(StaticVariables.curScore.ToString(), TextOf("StatisticsScore"));
		Assert.Equal(3, Labels("Word").Count);
		Assert.Contains(anagrams[first], Labels("Word"));
		Click(anagrams[first]);
		Assert.Equal("AnagramDialog", Top);
		Assert.Equal(anagrams[first], TextOf("AnagramWord"));
		Assert.Equal(first, TextOf("AnagramOf"));
	}

	[Fact]
	public void Translations_list_each_word_and_open_the_dialog_for_several()
	{
		Start();
		PlayerPrefsEncypted.getInstance().maxLevel = 2;
		StartLevel(2);
		PlayThrough();
		Click("TranslateButton");
		Assert.Equal("Translation", Top);
		Assert.Equal("English", TextOf("MainLanguage"));
		Assert.Equal("Russian", TextOf("TranslationLanguage"));
		// Sorted because Labels follows object order. The entry with an ellipsis has more than one
		// translation.
		Assert.Equal(new[] { "дом...", "ночь", "река" }, Labels("Translation").OrderBy(t => t).ToArray());
		// Clicking it shows every translation of the word, joined by commas.
		Click("дом...");
		Assert.Equal("TranslationDialog", Top);
		Assert.Equal("house", TextOf("TranslationWord"));
		Assert.Equal("дом, здание", TextOf("TranslationAll"));
	}

	[Fact]
	public void Records_show_each_played_level_and_are_kept_across_runs()
	{
		Start();
		StartLevel(1);
		PlayThrough();
		int score = StaticVariables.curScore;
		Back();
		Back();
		Click("RecordsButton");
		Assert.Equal(new[] { "1" }, Labels("RecordLevel"));
		Assert.Equal(score.ToString(), TextOf("RecordScore"));
		Assert.Equal(score.ToString(), TextOf("AverageValue"));
		// Records are written to disk under the data folder. The second Start below must read them
		// back.
		Assert.True(File.Exists(Path.Combine(dataDir, "Records", "Records.json")));
		Start();
		Click("RecordsButton");
		Assert.Equal(score.ToString(), TextOf("RecordScore"));
	}

	[Fact]
	public void Options_change_the_music_at_once_and_apply_saves_them()
	{
		Start();
		Click("OptionsButton");
		Assert.Equal("50%", TextOf("MusicVolumePercents"));
		// A 200-unit drag raises the slider from 50% to 75%. The source volume 0.375 is 0.75 ×
		// 0.5, so it plays at half the slider share.
		Assert.True(Engine.Drag(Find("MusicVolume"), 200));
		Host.Settle();
		Assert.Equal("75%", TextOf("MusicVolumePercents"));
		AudioSource music = Component<AudioSource>("MusicScript");
		Assert.Equal(0.375f, music.volume, 3);
		Assert.True(music.isPlaying);
		Click("MusicToggle");
		Assert.False(music.isPlaying);
		Click("VibrationToggle");
		Click("ApplyButton");
		Assert.Equal("MainMenu", Top);
		// Default 1 is passed, so a missing key would fail the check; both toggles must be saved
		// as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_ENABLE_KEY", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("VIBRATION_ENABLE_KEY", 1));
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("MUSIC_VOLUME_KEY"), 3);
	}

	[Fact]
	public void Dictionary_language_is_chosen_saved_and_used_by_the_next_level()
	{
		Start();
		Click("DictionariesButton");
		Assert.Equal(new[] { "English", "Russian" }, Labels("Language"));
		// The check mark's parent's first child holds the chosen language's name.
		Assert.Equal("English", Find("Checked").transform.parent.GetChild(0).GetComponent<Text>().text);
		Click("Russian");
		Assert.Equal("Russian", Find("Checked").transform.parent.GetChild(0).GetComponent<Text>().text);
		Assert.Equal("Russian", PlayerPrefs.GetString("DICTIONARY_LANGUAGE"));
		Back();
		StartLevel(1);
		Assert.Contains(Word(), new[] { "кот", "лиса", "нос" });
		PlayThrough();
		Click("TranslateButton");
		Assert.Equal("Russian", TextOf("MainLanguage"));
		Assert.Contains("cat...", Labels("Translation"));
	}

	[Fact]
	public void Shop_shows_prices_fails_unpaid_and_a_granted_purchase_removes_the_ads()
	{
		Start();
		Click("ShopButton");
		Assert.Equal("$0.99", TextOf("RemoveAdsPrice"));
		Assert.Equal("$1.99", TextOf("EndlessHintsPrice"));
		Click("RemoveAdsButton");
		Assert.Equal("ErrorPurchaseDialog", Top);
		Click("OK");
		Assert.False(PlayerPrefsEncypted.getInstance().removeAds);
		// Without a grant the purchase fails. After Grant, the same button succeeds and disables
		// itself.
		OpenIAB.Grant(OpenIAB_Config.SKU_REMOVE_ADS);
		Click("RemoveAdsButton");
		Assert.Equal("RemoveAdsDialog", Top);
		Click("OK");
		Assert.True(PlayerPrefsEncypted.getInstance().removeAds);
		Assert.False(Find("RemoveAdsButton").GetComponent<Button>().interactable);
		Assert.Null(Find("RemoveAdsPrice"));
		// With ads removed, the camera fills the screen again, instead of leaving the 50/640 ≈
		// 0.078 strip checked in the ads test.
		Assert.Equal(new Rect(0, 0, 1, 1), Camera.main.rect);
		OpenIAB.Grant(OpenIAB_Config.SKU_ENDLESS_TOOLTIP);
		Click("EndlessHintsButton");
		Assert.Equal("EndlessToolTipDialog", Top);
		Assert.True(PlayerPrefsEncypted.getInstance().endlessToolTips);
	}

	[Fact]
	public void Ads_load_banners_show_the_pause_banner_while_paused_and_limit_interstitials()
	{
		Start();
		AdMob adMob = Component<AdMob>("AdMob");
		Assert.False(GameObject.Find("Canvas/BannerPanel").activeSelf);
		// The bottom 50/640 of the view is left for the banner camera.
		Assert.Equal(50f / 640, Camera.main.rect.y, 4);
		Assert.True(GameObject.Find("Banner Camera").activeSelf);
		// Private reads a non-public field of AdMob by reflection.
		BannerView pauseBanner = Private<BannerView>(adMob, "pauseBannerView");
		Assert.False(pauseBanner.IsShown);
		BannerView bottomBanner = Private<BannerView>(adMob, "bottomBannerView");
		Engine.ApplicationPause(false);
		Assert.False(bottomBanner.IsShown);
		// Read again after the resume, so the asserts check the banner AdMob holds now.
		pauseBanner = Private<BannerView>(adMob, "pauseBannerView");
		// Setting the last show time one second back lets an interstitial show at the end of this
		// level. The count staying 1 after the next level shows the limit.
		typeof(AdMob).GetField("interstitialShowTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(adMob, DateTime.Now.AddSeconds(-1));
		StartLevel(1);
		Click("PauseButton");
		Assert.True(pauseBanner.IsShown);
		Click("ResumeButton");
		Assert.False(pauseBanner.IsShown);
		PlayThrough();
		Assert.Equal(1, logs.Count(l => l == "Interstitial shown"));
		Assert.False(StaticVariables.interstitialBanner);
		Click("NextButton");
		PlayThrough();
		Assert.Equal(1, logs.Count(l => l == "Interstitial shown"));
	}

	[Fact]
	public void Pause_stops_the_clock_and_resumes_replays_or_goes_home()
	{
		Start();
		StartLevel(1);
		Click("PauseButton");
		Assert.Equal("Pause", Top);
		Assert.True(StaticVariables.paused);
		string time = TextOf("TimeText");
		// While paused, the clock text must not change over Host.Run(3), and it must move again
		// after Resume.
		Host.Run(3);
		Assert.Equal(time, TextOf("TimeText"));
		Click("ResumeButton");
		Host.Run(2);
		Assert.NotEqual(time, TextOf("TimeText"));
		// Back on the pause screen keeps it open.
		Back();
		Assert.Equal("Pause", Top);
		Click("PauseReplay");
		Assert.Equal("GamePlay", Top);
		Assert.Equal("0:00", TextOf("TimeText"));
		// Pausing and resuming the application brings up the pause screen.
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Host.Settle();
		Assert.Equal("Pause", Top);
		Click("HomeButton");
		Assert.Equal("MainMenu", Top);
		Assert.False(GameObject.Find("Canvas/Pages/GamePlay").activeSelf);
		Back();
		Assert.Equal("ExitDialog", Top);
	}

	[Fact]
	public void Tutorial_spells_clears_hints_skips_and_closes_itself()
	{
		Start();
		Click("TutorialButton");
		Assert.Equal("Tutorial", Top);
		Back();
		Assert.Equal("TerminateTutorialDialog", Top);
		Click("ContinueButton");
		Assert.Equal("Tutorial", Top);
		bool sawHint = false, sawText = false;
		// 15 × 90 = 1350 frames, 90 seconds at the 1/15 step, unless the tutorial closes first.
		// Both flags are sampled every frame because those texts show only for a while.
		for (int i = 0; i < 15 * 90 && Top == "Tutorial"; i++)
		{
			Engine.Frame();
			sawHint |= Find("TutorialToolTipsText") != null && TextOf("TutorialToolTipsText") == "A building where people live";
			sawText |= Find("TutorialText3") != null;
		}
		Assert.True(sawHint);
		Assert.True(sawText);
		Assert.Contains("Skip word: house", logs);
		Assert.Equal("MainMenu", Top);
	}

	[Fact]
	public void About_scrolls_to_the_top_and_tester_codes_toggle_their_settings()
	{
		Start();
		Click("AboutButton");
		GameObject text = GameObject.Find("Canvas/Pages/About/AboutScroll/AboutText");
		Assert.True(Engine.Drag(text, -300));
		Assert.NotEqual(0f, text.transform.localPosition.x);
		Back();
		Click("AboutButton");
		Assert.Equal(0f, text.transform.localPosition.x);
		// Spelling each code on the About screen changes its setting. The all-levels code sets
		// maxLevel one past the last level.
		Spell(StaticVariables.adsCheat);
		Assert.True(PlayerPrefsEncypted.getInstance().removeAds);
		Spell(StaticVariables.tooltipCheat);
		Assert.True(PlayerPrefsEncypted.getInstance().endlessToolTips);
		Spell(StaticVariables.allLevelsCheat);
		Assert.Equal(StaticVariables.maxLevel + 1, PlayerPrefsEncypted.getInstance().maxLevel);
		GameSettings.getInstance().askRate = GameSettings.AskRate.NEVER;
		Spell(StaticVariables.askRateCheat);
		Assert.Equal(GameSettings.AskRate.ASK, GameSettings.getInstance().askRate);
		Click("VkButton");
		Assert.Contains("OpenURL https://vk.com/studio_example", logs);
	}

	[Fact]
	public void Share_writes_a_png_of_the_screen()
	{
		Start();
		Click("ShareButton");
		string[] files = Directory.GetFiles(Path.Combine(dataDir, "Screens"), "*.png");
		Assert.Single(files);
		// The file must begin with the PNG signature.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(files[0]).Take(4).ToArray());
	}

	[Fact]
	public void Languages_follow_the_system_language_and_fall_back_to_english()
	{
		// The Application stub maps a LANG starting with "ru" to Russian, for both the interface
		// and the dictionary.
		Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
		Start();
		Assert.Equal("Играть", TextOf("PlayButtonLabel"));
		Assert.Equal("Russian", GameSettings.getInstance().curDictionaryLanguage);
		// Loading Unknown fails and leaves English strings in place.
		Assert.False(Localization.getInstance().Load(SystemLanguage.Unknown));
		Assert.Equal(SystemLanguage.English, Localization.getInstance().CurrentLanguage);
		Assert.Equal("Play", Localization.getInstance().Strings["PlayButtonLabel"]);
	}

	[Fact]
	public void Saved_progress_is_encrypted_and_read_back_at_the_next_start()
	{
		Start();
		PlayerPrefsEncypted progress = PlayerPrefsEncypted.getInstance();
		progress.maxLevel = 4;
		progress.endlessToolTips = true;
		progress.Save();
		Assert.DoesNotContain("4jfjt", File.ReadAllText(Path.Combine(dataDir, "PlayerPrefs.json")));
		Start();
		Assert.Equal(4, PlayerPrefsEncypted.getInstance().maxLevel);
		Assert.True(PlayerPrefsEncypted.getInstance().endlessToolTips);
		Assert.False(PlayerPrefsEncypted.getInstance().removeAds);
		Click("PlayButton");
		Assert.Equal(new[] { "1", "2", "3", "4" }, Labels("Label"));
	}

	[Fact]
	public void Debug_overlays_draw_the_frame_time_and_the_recent_log()
	{
		Start();
		// Engine.Labels holds the overlay lines. The log line keeps the "[Log] " prefix that the
		// Debug stub writes.
		Assert.Contains(Engine.Labels, l => l.EndsWith(" fps)") && l.Contains(" ms ("));
		Assert.Contains(Engine.Labels, l => l == "[Log] Unpause");
	}

	[Fact]
	public void Small_parts_rotate_test_visibility_and_size_the_levels_view()
	{
		Start();
		var prefab = new GameObject("Spinner");
		prefab.AddComponent<Rotate>();
		GameObject spinner = UnityEngine.Object.Instantiate(prefab);
		// After Host.Run(1) the copy's y angle must be between 90 and 101.
		Host.Run(1);
		Assert.InRange(spinner.transform.eulerAngles.y, 90f, 101f);

		var near = new GameObject("Near").AddComponent<Renderer>();
		near.bounds = new Bounds(new Vector3(1, 1, 10), new Vector3(1, 1, 1));
		var far = new GameObject("Far").AddComponent<Renderer>();
		far.bounds = new Bounds(new Vector3(40, 1, 10), new Vector3(1, 1, 1));
		// CalculateFrustumPlanes gives a half width of 5 × 1080 / 1920 = 2.8125 for a full camera
		// rect. A box at x = 40 falls outside, while one at x = 1 stays inside.
		Assert.True(near.IsVisibleFrom(Camera.main));
		Assert.False(far.IsVisibleFrom(Camera.main));

		LevelsView view = Component<LevelsView>("Canvas/Pages/Levels/LevelsView");
		view.columns = 3;
		view.Apply();
		// 720 and 960 are 3 and 4 times 240, so a page holds 12 buttons, and 100 levels need
		// ⌈100/12⌉ = 9 pages.
		Assert.Equal(new Vector2(720, 960), ((RectTransform)view.transform).sizeDelta);
		Assert.Equal(new Vector2(200, 200), Component<GridLayoutGroup>("Canvas/Pages/Levels/LevelsView/LevelsGrid").cellSize);
		Assert.Equal(9, view.GetComponent<ButtonsScrollPager>().pages);
	}
}
