/*
 * Checks the game's rules one at a time on top of the Play base class. Pure helpers are called
 * directly. Screen tests first run Start so the game reaches the main menu, then drive Router,
 * clicks and drags. Storage tests call ResetStatics before, and sometimes between, steps, so each
 * getInstance builds its singleton again from what was saved in the test's own data folder. Hidden
 * members are reached by reflection where the rule under test sits behind them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
	/// <summary>
	/// The helpers must keep these values. Level 0 gives 3 words, level 5 gives 4 and level 100
	/// gives 50. GetScore(3, 4) is 100, while halving the first argument or doubling the second
	/// gives 200. 125 seconds and 125000 milliseconds both format as 2:05.
	/// </summary>
	[Fact]
	public void GameHelper_counts_words_scores_and_progress()
	{
		Assert.Equal(3, GameHelper.GetWordCount(0));
		Assert.Equal(4, GameHelper.GetWordCount(5));
		Assert.Equal(50, GameHelper.GetWordCount(100));
		Assert.Equal(100, GameHelper.GetScore(3, 4));
		Assert.Equal(200, GameHelper.GetScore(1.5f, 4));
		Assert.Equal(200, GameHelper.GetScore(3, 8));
		Assert.Equal(300, GameHelper.GetWordDefaultRecordScore(3));
		Assert.Equal(150, GameHelper.GetLevelProgress(450, 300));
		Assert.Equal(50, GameHelper.GetLevelProgressForLevel(200, 5));
		Assert.Equal("2:05", GameHelper.GetTimeFormatted(125));
		Assert.Equal("2:05", GameHelper.GetTimeFormattedMillisec(125000));
	}

	/// <summary>
	/// Pushing Options hides MainMenu. Pushing Pause sets the paused flag and leaves Options
	/// visible underneath. A second Pause push returns null, and popping Pause clears the flag.
	/// </summary>
	[Fact]
	public void Router_keeps_pages_under_dialogs_follows_the_pause_tag_and_ends_at_the_exit_route()
	{
		Start();
		Router.Push("Options");
		Assert.False(GameObject.Find("Canvas/Pages/MainMenu").activeSelf);
		Router.Push("Pause");
		Assert.True(StaticVariables.paused);
		Assert.True(GameObject.Find("Canvas/Pages/Options").activeSelf);
		Assert.Null(Router.Push("Pause"));
		Router.Pop();
		Assert.False(StaticVariables.paused);
		Router.Pop();
		Assert.True(GameObject.Find("Canvas/Pages/MainMenu").activeSelf);
		Assert.Equal("MainMenu", Top);
		// Popping MainMenu, the last page, leaves ExitDialog on top rather than an empty stack.
		Router.Pop();
		Assert.Equal("ExitDialog", Top);
		// PushFirst puts Shop on top of ExitDialog, and popping it goes back to ExitDialog. An
		// unknown route name gives null.
		Router.PushFirst("Shop");
		Assert.Equal("Shop", Top);
		Assert.True(Router.isTogglePop("Shop") == false);
		Router.Pop();
		Assert.Equal("ExitDialog", Top);
		Assert.Null(Router.Push("Nowhere"));
	}

	[Fact]
	public void Escape_goes_to_the_screens_route_config_first()
	{
		Start();
		// With a RouteConfig on Options, Back stays on Options and logs "test" instead of popping.
		GameObject.Find("Canvas/Pages/Options").AddComponent<RouteConfig>();
		Click("OptionsButton");
		Back();
		Assert.Equal("Options", Top);
		Assert.Contains("test", logs);
		Router.Pop();
		Router.Push("Levels");
		Router.Push("GamePlay");
		// From LevelPassed, Back skips GamePlay and lands on Levels.
		Router.Push("LevelPassed");
		Back();
		Assert.Equal("Levels", Top);
	}

	/// <summary>
	/// The name under which the tests store hand-made progress values with SecurePlayerPrefs for
	/// PlayerPrefsEncypted to load.
	/// </summary>
	static readonly string key = "PLAYER_PREFS_ENCRYPTED_KEY";

	/// <summary>
	/// Reads the private constants PASS1 to PASS4 by reflection and joins them with dashes, so
	/// values written here are encrypted with the password built from those constants.
	/// </summary>
	static string Password()
	{
		Func<string, string> pass = n => (string)typeof(PlayerPrefsEncypted).GetField(n, BindingFlags.Static | BindingFlags.NonPublic).GetRawConstantValue();
		return pass("PASS1") + "-" + pass("PASS2") + "-" + pass("PASS3") + "-" + pass("PASS4");
	}

	/// <summary>
	/// A short, malformed or empty saved value must leave every default: max level 1, no ad removal
	/// and no endless tooltips.
	/// </summary>
	[Theory]
	[InlineData("7j")]
	[InlineData("xjtjt")]
	[InlineData("")]
	public void PlayerPrefsEncypted_keeps_defaults_for_a_bad_or_short_saved_value(string saved)
	{
		ResetStatics();
		SecurePlayerPrefs.SetString(key, saved, Password());
		PlayerPrefsEncypted progress = PlayerPrefsEncypted.getInstance();
		Assert.Equal(1, progress.maxLevel);
		Assert.False(progress.removeAds);
		Assert.False(progress.endlessToolTips);
	}

	[Fact]
	public void PlayerPrefsEncypted_ignores_a_value_that_does_not_decrypt()
	{
		ResetStatics();
		SecurePlayerPrefs.SetString(key, "9jtjt", Password());
		// The encrypted entry is stored under this hashed name. Overwriting it with text that is
		// not base64 must make getInstance fall back to max level 1 instead of failing.
		string hashed = PlayerPrefs.GetString("67A63ABDFB58318130414E797860C52E");
		Assert.NotEmpty(hashed);
		PlayerPrefs.SetString("67A63ABDFB58318130414E797860C52E", "not base64!");
		Assert.Equal(1, PlayerPrefsEncypted.getInstance().maxLevel);
	}

	/// <summary>
	/// A wrong password gives something other than the saved value. A missing key returns the given
	/// default, and HasKey reports it absent.
	/// </summary>
	[Fact]
	public void SecurePlayerPrefs_gives_nothing_for_a_wrong_password_and_the_default_for_a_missing_key()
	{
		ResetStatics();
		SecurePlayerPrefs.SetString("secret", "value", "right");
		Assert.Equal("value", SecurePlayerPrefs.GetString("secret", "right"));
		Assert.NotEqual("value", SecurePlayerPrefs.GetString("secret", "wrong"));
		Assert.Equal("fallback", SecurePlayerPrefs.GetString("missing", "fallback", "right"));
		Assert.False(SecurePlayerPrefs.HasKey("missing"));
	}

	/// <summary>
	/// Invokes the private JsonDecodeLocalization on the given instance; the returned bool says
	/// whether the JSON was accepted.
	/// </summary>
	static bool Decode(Localization localization, string json)
	{
		return (bool)typeof(Localization).GetMethod("JsonDecodeLocalization", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(localization, new object[] { json });
	}

	[Fact]
	public void Localization_rejects_a_malformed_file_and_keeps_its_strings()
	{
		ResetStatics();
		Localization localization = Localization.getInstance();
		Assert.Equal("Play", localization.Strings["PlayButtonLabel"]);
		// A non-string title, an extra member, an array for strings and non-JSON text are all
		// rejected, and the loaded strings stay as they were.
		Assert.False(Decode(localization, "{\"title\": 5, \"strings\": {}}"));
		Assert.False(Decode(localization, "{\"title\": \"X\", \"extra\": {}}"));
		Assert.False(Decode(localization, "{\"title\": \"X\", \"strings\": []}"));
		Assert.False(Decode(localization, "not json"));
		Assert.Equal("Play", localization.Strings["PlayButtonLabel"]);
		// A non-string value is dropped and a repeated key keeps its first value, so only "a" with
		// "1" remains.
		Assert.True(Decode(localization, "{\"title\": \"X\", \"strings\": {\"a\": \"1\", \"b\": 2, \"a\": \"3\"}}"));
		Assert.Equal("X", localization.Title);
		Assert.Equal(new[] { "a" }, localization.Strings.Keys.ToArray());
		Assert.Equal("1", localization.Strings["a"]);
	}

	[Fact]
	public void RecordsTable_reads_back_what_it_wrote_and_skips_bad_entries()
	{
		ResetStatics();
		RecordsTable.getInstance().SetRecord(3, 150);
		RecordsTable.getInstance().SetRecord(1, 90);
		// Resetting statics between writing and reading forces RecordsTable to reload from its
		// file. Records come back with ids in ascending order, and an unset level reads 0.
		ResetStatics();
		Assert.Equal(150, RecordsTable.getInstance().GetRecord(3));
		Assert.Equal(new[] { 1, 3 }, RecordsTable.getInstance().GetRecordTable().Keys.ToArray());
		Assert.Equal(0, RecordsTable.getInstance().GetRecord(2));

		// Overwrites the file with five entries. Only the first has an integer Id and a Value and
		// nothing else, so id 4 is the only record kept. BinaryWriter puts a length prefix before
		// the text.
		using (var writer = new BinaryWriter(File.Create(Path.Combine(dataDir, "Records", "Records.json")), Encoding.Default))
			writer.Write("[{\"Id\":4,\"Value\":5},{\"Id\":\"x\",\"Value\":2},{\"Id\":2},7,{\"Id\":6,\"Value\":8,\"More\":1}]");
		ResetStatics();
		Assert.Equal(new[] { 4 }, RecordsTable.getInstance().GetRecordTable().Keys.ToArray());
	}

	[Fact]
	public void DataService_answers_null_anagrams_and_no_translation_for_an_unknown_noun()
	{
		ResetStatics();
		var nouns = new DataService("en.db");
		// Level 1 of en.db holds cat, heart and lemon. Lemon has exactly one anagram, apple an
		// empty list, and an unknown noun gives null rather than an empty list.
		Assert.Equal(new[] { "cat", "heart", "lemon" }, nouns.GetLevel(1).Select(n => n.noun).OrderBy(n => n).ToArray());
		Assert.Equal("melon", nouns.GetAnagrams("lemon").Single().anagram);
		Assert.Empty(nouns.GetAnagrams("apple"));
		Assert.Null(nouns.GetAnagrams("unknown"));
		var translations = new DataService("en_ru.db");
		Assert.Equal("кот#кошка", translations.GetTranslation("cat"));
		Assert.Equal("", translations.GetTranslation("unknown"));
		// For both language pairs, each level from 1 to 100 must hold exactly GetWordCount(level)
		// rows, all distinct, and every word must have a non-empty translation.
		foreach (var (words, dictionary) in new[] { (nouns, translations), (new DataService("ru.db"), new DataService("ru_en.db")) })
		{
			for (int level = 1; level <= 100; level++)
			{
				string[] levelWords = words.GetLevel(level).Select(n => n.noun).Distinct().ToArray();
				Assert.Equal(GameHelper.GetWordCount(level), words.GetLevel(level).Count());
				Assert.Equal(GameHelper.GetWordCount(level), levelWords.Length);
				Assert.All(levelWords, word => Assert.NotEqual("", dictionary.GetTranslation(word)));
			}
		}
	}

	[Fact]
	public void ProgressBar_ignores_values_out_of_bounds_and_clamps_to_a_lower_maximum()
	{
		// Value 2 of 4 fills half the image and shows the text followed by value/max. Values above
		// the maximum or below zero are ignored. Lowering the maximum to 1 pulls the value down to
		// 1, and a negative maximum is ignored.
		var go = new GameObject("Bar");
		ProgressBar bar = go.AddComponent<ProgressBar>();
		bar.progressImage = go.AddComponent<Image>();
		bar.progressText = new GameObject("Text").AddComponent<Text>();
		bar.text = "Level progress";
		bar.MaxValue = 4;
		bar.Value = 2;
		Assert.Equal(0.5f, bar.progressImage.fillAmount);
		Assert.Equal("Level progress 2/4", bar.progressText.text);
		bar.Value = 5;
		bar.Value = -1;
		Assert.Equal(2, bar.Value);
		bar.MaxValue = 1;
		Assert.Equal(1, bar.Value);
		bar.MaxValue = -3;
		Assert.Equal(1, bar.MaxValue);
	}

	/// <summary>
	/// Pages here are 960 wide, with page 1 at -480. A 400-pixel drag left snaps back to page 1. A
	/// 1500-pixel drag settles on page 3 at -480 - 2 × 960 = -2400. A large drag right stops at
	/// page 1.
	/// </summary>
	[Fact]
	public void HorizontalScrollPager_snaps_to_the_nearest_page()
	{
		Start();
		Click("PlayButton");
		Transform content = GameObject.Find("Canvas/Pages/Levels/LevelsView/LevelsGrid").transform;
		Assert.True(Engine.Drag(Find("1"), -400));
		Host.Settle();
		Assert.Equal("1/7", TextOf("PageLabel"));
		Assert.Equal(-480f, content.localPosition.x, 1);
		Assert.True(Engine.Drag(Find("1"), -1500));
		Host.Run(2);
		Assert.Equal("3/7", TextOf("PageLabel"));
		Assert.Equal(-480f - 2 * 960, content.localPosition.x, 1);
		Assert.True(Engine.Drag(Find("1"), 9000));
		Host.Run(2);
		Assert.Equal("1/7", TextOf("PageLabel"));
	}

	[Fact]
	public void LevelsGrid_numbers_levels_page_by_page_and_fills_the_last_page()
	{
		Start();
		// With max level 100, the grid holds 112 cells and the last is an empty filler. Child
		// order differs from level order: child 4 shows 17 and child 28 shows 5.
		PlayerPrefsEncypted.getInstance().maxLevel = 100;
		Click("PlayButton");
		Transform grid = GameObject.Find("Canvas/Pages/Levels/LevelsView/LevelsGrid").transform;
		Assert.Equal(112, grid.childCount);
		Func<int, string> label = i => grid.GetChild(i).childCount > 0 ? grid.GetChild(i).GetChild(0).GetComponent<Text>().text : grid.GetChild(i).name;
		Assert.Equal("1", label(0));
		Assert.Equal("17", label(4));
		Assert.Equal("5", label(28));
		Assert.Equal("LevelEmpty(Clone)", label(111));
		// The label of level 100 must overflow horizontally rather than wrap.
		Assert.Equal(HorizontalWrapMode.Overflow, Engine.ActiveObjects().First(go => go.name == "Label" && go.GetComponent<Text>().text == "100").GetComponent<Text>().horizontalOverflow);
	}

	[Fact]
	public void StateMashineTutorial_goes_past_states_that_end_at_once()
	{
		Start();
		var go = new GameObject("Machine");
		StateMashineTutorial machine = go.AddComponent<StateMashineTutorial>();
		RectTransform rect = (RectTransform)go.transform;
		bool done = false;
		// A zero wait and a move whose start equals its end both end at once. Within one second of
		// running, the action state has still run and the transform sits at (5, 5).
		machine.AddState(new StateWait(0));
		machine.AddState(new StateMoveTransform(new Vector2(5, 5), new Vector2(5, 5), 1000, rect));
		machine.AddState(new StateAction(() => { done = true; }));
		machine.StartMashine();
		Host.Run(1);
		Assert.True(done);
		Assert.Equal(new Vector3(5, 5, 0), rect.localPosition);
	}

	[Fact]
	public void UIDisableInput_counts_disables_and_only_the_last_enable_frees_input()
	{
		Start();
		// One Disable followed by Enable(false) keeps input off. The first Enable(true) still
		// leaves it off, and only the second frees it.
		UIDisableInput.Disable();
		UIDisableInput.Enable(false);
		Assert.False(Engine.InputEnabled);
		UIDisableInput.Enable(true);
		Assert.False(Engine.InputEnabled);
		UIDisableInput.Enable(true);
		Assert.True(Engine.InputEnabled);
	}
}
