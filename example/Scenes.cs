/*
 * Builds the game's two scenes out of GameObjects made in code and registers them with Engine by
 * name, for Host.Start to load "Loading" afterwards. Loading makes one root whose ProgressText
 * child is what Program polls and prints. MainScene works in a fixed order: shared objects, the
 * canvas with its Pages and Dialogs containers, every screen as an empty node, then each screen's
 * script with its fields pointed at those nodes, and LocalizationAdapter last, once the list of
 * translatable texts is complete. Small helpers create each child already parented, and Button,
 * Toggle and Slider bind their handlers as they are made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OnePF;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code, as the Unity scenes would hold them: the objects that the
/// scripts' public fields and lookups need, wired as the inspector would, and the buttons bound to
/// the handlers the scene would bind. The art is blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Host.Start calls this on every start, before it loads "Loading". Each builder is passed as a
	/// delegate, so no objects exist until Engine runs it.
	/// </summary>
	public static void Register()
	{
		// Inside this class the bare name Loading in a value position is the method below, not the
		// Loading component type. The same holds for Screen, Button, Toggle and Slider: as calls
		// they are these helpers, in typeof or generic arguments they are the UI types.
		Engine.RegisterScene("Loading", Loading);
		Engine.RegisterScene("MainScene", MainScene);
	}

	/// <summary>
	/// One root, so a single path reaches the progress label: Program.Main finds
	/// "Loading/ProgressText" and prints each new text while the scene name is still "Loading".
	/// </summary>
	static IEnumerable<GameObject> Loading()
	{
		var loading = new GameObject("Loading");
		Loading script = loading.AddComponent<Loading>();
		// The label starts at "0%", and the script's progressText field holds this Text, not its
		// GameObject.
		script.progressText = Label(loading, "ProgressText", "0%");
		// The progress image is a sibling of ProgressText under the same root, so both come along
		// with the root.
		script.progressImage = Node(loading, "ProgressImage").AddComponent<Image>();
		// InitGame sits on the same root as Loading, so both components share one GameObject.
		loading.AddComponent<InitGame>();
		// Only the root is returned; its children follow it through parenting.
		return new[] { loading };
	}

	/// <summary>
	/// Returns eleven roots. Prefab templates and every screen are left out of that list: screens
	/// sit under the canvas, and prefabs have no parent at all.
	/// </summary>
	static IEnumerable<GameObject> MainScene()
	{
		var roots = new List<GameObject>();
		// Templates are made before any screen, so their fields can be handed straight to
		// LevelsGrid, LevelsView, GamePlay, Help and the table scripts.
		var prefabs = new Prefabs();

		// The MainCamera tag is the one Unity's Camera.main looks for. Share still gets this
		// camera directly through its field.
		var mainCamera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
		var bannerCamera = new GameObject("Banner Camera", typeof(Camera));
		// The input module sits on the EventSystem object, which Unity UI needs before buttons can
		// receive pointer events.
		var eventSystem = new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
		var adMobObject = new GameObject("AdMob");
		var iabObject = new GameObject("OpenIABManager");
		var music = new GameObject("MusicScript", typeof(AudioSource), typeof(MusicScript));
		music.GetComponent<AudioSource>().clip = new AudioClip { name = "Music" };
		// Two AudioSources on one object, added in the order Award then Tap. GetComponents lists
		// them in that order.
		var audioEffects = new GameObject("AudioEffects");
		audioEffects.AddComponent<AudioSource>().clip = new AudioClip { name = "Award" };
		audioEffects.AddComponent<AudioSource>().clip = new AudioClip { name = "Tap" };
		var shareObject = new GameObject("Share");
		var fps = new GameObject("FPSDisplay", typeof(FPSDisplay));
		var reporter = new GameObject("Reporter", typeof(Reporter), typeof(ReporterGUI));

		var canvas = new GameObject("Canvas");
		((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);
		// One banner panel object is shared by AdMob and Share.
		GameObject bannerPanel = Node(canvas, "BannerPanel", typeof(Image));
		// Screen() parents pages here and dialogs under Dialogs. Host.Find uses the top dialog
		// route's object to limit hits to that dialog's children.
		GameObject pages = Node(canvas, "Pages");
		GameObject dialogs = Node(canvas, "Dialogs");

		// Screens first, so that every reference exists before it is wired.
		GameObject mainMenu = Screen(pages, "MainMenu");
		GameObject levels = Screen(pages, "Levels");
		GameObject gamePlay = Screen(pages, "GamePlay");
		GameObject levelPassed = Screen(pages, "LevelPassed");
		GameObject statistics = Screen(pages, "Statistics");
		GameObject translation = Screen(pages, "Translation");
		GameObject records = Screen(pages, "Records");
		GameObject shop = Screen(pages, "Shop");
		GameObject options = Screen(pages, "Options");
		GameObject dictionaries = Screen(pages, "Dictionaries");
		GameObject about = Screen(pages, "About");
		GameObject tutorial = Screen(pages, "Tutorial");

		GameObject pause = Screen(dialogs, "Pause");
		pause.tag = "Pause";
		GameObject toolTipDialog = Screen(dialogs, "ToolTipDialog");
		GameObject buyOrWatch = Screen(dialogs, "BuyOrWatchAdv");
		GameObject rateDialog = Screen(dialogs, "RateDialog");
		GameObject anagramDialog = Screen(dialogs, "AnagramDialog");
		GameObject translationDialog = Screen(dialogs, "TranslationDialog");
		GameObject terminateDialog = Screen(dialogs, "TerminateTutorialDialog");
		GameObject removeAdsDialog = Screen(dialogs, "RemoveAdsDialog");
		GameObject endlessDialog = Screen(dialogs, "EndlessToolTipDialog");
		GameObject errorDialog = Screen(dialogs, "ErrorPurchaseDialog");
		// This dialog also becomes the router's exitRoute below, and its Yes button calls
		// router.Exit.
		GameObject exitDialog = Screen(dialogs, "ExitDialog");

		// Each Text added here ends up in LocalizationAdapter.textObjects. Texts kept out of it
		// keep their literal value: value labels, prices, "<", the digits and the social buttons.
		var localized = new List<Text>();

		// Router: it must wake before the screens, which it hides.
		RouterAdapter router = canvas.AddComponent<RouterAdapter>();
		router.pages = pages;
		router.dialogs = dialogs;
		// The router fields take the screen GameObjects themselves. mainMenu goes to defaulRoute
		// and exitDialog to exitRoute.
		router.defaulRoute = mainMenu;
		router.exitRoute = exitDialog;
		router.canvasRectTransform = (RectTransform)canvas.transform;
		// A single delegate, created once and shared by every Back, OK, Close, Resume and No
		// button, so they all call Pop on this same router.
		UnityAction pop = router.Pop;

		AdMob adMob = adMobObject.AddComponent<AdMob>();
		adMob.bannerCamera = bannerCamera.GetComponent<Camera>();
		adMob.bannerPanel = bannerPanel;

		// The catalogue is filled before the manager component exists. It holds two SKUs with
		// price strings, while the Shop's price labels start at "N/A".
		OpenIAB.SetCatalogue(new Dictionary<string, string> { { OpenIAB_Config.SKU_REMOVE_ADS, "$0.99" }, { OpenIAB_Config.SKU_ENDLESS_TOOLTIP, "$1.99" } });
		OpenIABManager iab = iabObject.AddComponent<OpenIABManager>();
		// Fields named RouterAdapter or RouterAdapterGameObject throughout take the canvas
		// GameObject that holds the router, not the component.
		iab.RouterAdapter = canvas;
		iab.EndlessToolTipDialog = endlessDialog;
		iab.RemoveAdsDialog = removeAdsDialog;
		iab.ErrorPurchaseDialog = errorDialog;
		iab.AdMobGameObject = adMobObject;

		Share share = shareObject.AddComponent<Share>();
		share.MainCamera = mainCamera.GetComponent<Camera>();
		share.BannerPanel = bannerPanel;

		// Main menu
		MainMenu menu = mainMenu.AddComponent<MainMenu>();
		menu.RouterAdapter = canvas;
		menu.RecordsPanel = records;
		menu.ShopPanel = shop;
		menu.Levels = levels;
		// Button and Label both return the Text, so every entry in this list is a Text, whatever
		// control it belongs to.
		localized.Add(Label(mainMenu, "MainTitle", "Words"));
		localized.Add(Button(mainMenu, "PlayButton", "Play", menu.OnPlay));
		localized.Add(Button(mainMenu, "RecordsButton", "Records", menu.OnRecordButton));
		localized.Add(Button(mainMenu, "ShopButton", "Shop", menu.OnShopButton));
		// These lambdas capture the screen locals and push them when clicked. Screens that have
		// their own script are opened through that script's handler instead.
		localized.Add(Button(mainMenu, "OptionsButton", "Options", () => router.Push(options)));
		localized.Add(Button(mainMenu, "DictionariesButton", "Dictionaries", () => router.Push(dictionaries)));
		localized.Add(Button(mainMenu, "AboutButton", "About", () => router.Push(about)));
		localized.Add(Button(mainMenu, "TutorialButton", "Tutorial", () => router.Push(tutorial)));
		localized.Add(Button(mainMenu, "ShareButton", "Share", share.OnButtonShareClick));

		// Levels: a pager over a grid of 7 pages of 4x4 buttons.
		localized.Add(Label(levels, "LevelsTitle", "Levels"));
		// 960 equals 4 × (200 + 40): one page of four cells, each with its spacing.
		GameObject levelsView = Node(levels, "LevelsView");
		((RectTransform)levelsView.transform).sizeDelta = new Vector2(960, 960);
		GameObject grid = Node(levelsView, "LevelsGrid");
		GridLayoutGroup layout = grid.AddComponent<GridLayoutGroup>();
		layout.constraintCount = 4;
		layout.cellSize = new Vector2(200, 200);
		layout.spacing = new Vector2(40, 40);
		LevelsGrid levelsGrid = grid.AddComponent<LevelsGrid>();
		// LevelsGrid and LevelsView are handed the same button and locked templates. Only
		// LevelsGrid gets the empty template.
		levelsGrid.buttonLevelSelect = prefabs.levelButton;
		levelsGrid.levelLocked = prefabs.levelLocked;
		levelsGrid.levelEmpty = prefabs.levelEmpty;
		levelsView.AddComponent<ScrollRect>();
		ScrollRect scroll = levelsView.GetComponent<ScrollRect>();
		scroll.content = (RectTransform)grid.transform;
		// Turning vertical scrolling off leaves the pager's content to move sideways only.
		scroll.vertical = false;
		ButtonsScrollPager pager = levelsView.AddComponent<ButtonsScrollPager>();
		pager.content = grid.transform;
		// Seven pages, matching the PageLabel's starting "1/7".
		pager.pages = 7;
		LevelsView view = levelsView.AddComponent<LevelsView>();
		view.buttonLevelSelect = prefabs.levelButton;
		view.levelLocked = prefabs.levelLocked;
		view.buttonSpacing = new Vector2(40, 40);
		LevelsAdapter levelsAdapter = levelsView.AddComponent<LevelsAdapter>();
		levelsAdapter.RouterAdapterGameObject = canvas;
		levelsAdapter.GamePlayObject = gamePlay;
		levelsAdapter.PauseGameObject = pause;
		Text pageLabel = Label(levels, "PageLabel", "1/7");
		// PagerLabel is pointed at the LevelsView object, which carries both the pager and
		// LevelsView.
		pageLabel.gameObject.AddComponent<PagerLabel>().pagerComponent = levelsView;
		// The levels progress bar and its text are separate from the ProgressBar inside each Hud.
		ChangeLevelsProgressText levelsProgress = levels.AddComponent<ChangeLevelsProgressText>();
		levelsProgress.progressImage = Node(levels, "LevelsProgressImage").AddComponent<Image>();
		levelsProgress.progressText = Label(levels, "LevelsProgressText", "");
		localized.Add(Button(levels, "LevelsBack", "Back", pop));

		// Game play
		GamePlay play = gamePlay.AddComponent<GamePlay>();
		// PauseRouteConfig shares the GamePlay object, and gets the same pause dialog as GamePlay
		// and LevelsAdapter.
		gamePlay.AddComponent<PauseRouteConfig>().PauseGameObject = pause;
		// Hud creates the play field's children under gamePlay; the lines that follow copy its
		// fields into GamePlay one by one.
		Hud hud = new Hud(gamePlay, prefabs, audioEffects);
		play.LevelValue = hud.levelValue;
		play.TimeText = hud.timeText;
		play.ScoreValue = hud.scoreValue;
		play.ResultText = hud.resultText;
		play.ToolTipsCount = hud.toolTipsCount;
		play.ToolTipsCountText = hud.toolTipsCountText;
		play.ProgressBar = hud.progressBar;
		play.BallPanel = hud.ballPanel;
		play.PlayBallPrefab = prefabs.ball;
		play.AudioEffects = audioEffects;
		play.RouterAdapter = canvas;
		play.LevelPassed = levelPassed;
		play.ToolTipDialog = toolTipDialog;
		play.BuyOrWatchAdv = buyOrWatch;
		play.PauseGameObject = pause;
		play.AdMobObject = adMobObject;
		// Button returns the label, so label.transform.parent is the button node itself. "<" is
		// not localized.
		play.BackspaceButton = Button(gamePlay, "Backspace", "<", play.OnRemoveLastLetter).transform.parent.gameObject;
		localized.Add(Button(gamePlay, "ClearButton", "Clear", play.OnClearText));
		localized.Add(Button(gamePlay, "SkipButton", "Skip", play.OnSkipWord));
		localized.Add(Button(gamePlay, "HintButton", "Hint", play.OnToolTip));
		localized.Add(Button(gamePlay, "PauseButton", "Pause", () => router.Push(pause)));

		// Hint dialog: GamePlay writes the meaning into its text.
		Text toolTipText = Label(toolTipDialog, "ToolTipsText", "");
		// GamePlay and ToolTipDialog are handed the same text object, so what one writes the other
		// shows.
		play.ToolTipsText = toolTipText.gameObject;
		ToolTipDialog toolTip = toolTipDialog.AddComponent<ToolTipDialog>();
		toolTip.ToolTipText = toolTipText.gameObject;
		toolTip.RouterAdapterGameObject = canvas;
		localized.Add(Button(toolTipDialog, "ToolTipOk", "OK", toolTip.ClosePanel));

		// Level result
		levelPassed.AddComponent<AudioSource>().clip = new AudioClip { name = "Award" };
		LevelPassed passed = levelPassed.AddComponent<LevelPassed>();
		levelPassed.AddComponent<LevelPassConfig>();
		passed.RouterAdapterGameObject = canvas;
		passed.GamePlayObject = gamePlay;
		// Node with typeof(Image) returns the GameObject, which is the type these fields take.
		passed.ImageMedal = Node(levelPassed, "ImageMedal", typeof(Image));
		passed.ImageSpicaLeft = Node(levelPassed, "ImageSpicaLeft", typeof(Image));
		passed.ImageSpicaRight = Node(levelPassed, "ImageSpicaRight", typeof(Image));
		passed.ImageBannerLeft = Node(levelPassed, "ImageBannerLeft", typeof(Image));
		passed.ImageBannerRight = Node(levelPassed, "ImageBannerRight", typeof(Image));
		localized.Add(Label(levelPassed, "ScoreTitle", "Score"));
		passed.ScoreValue = Label(levelPassed, "PassedScore", "0").gameObject;
		localized.Add(Label(levelPassed, "LevelTitle", "Level"));
		passed.LevelValue = Label(levelPassed, "PassedLevel", "").gameObject;
		passed.Award = Node(levelPassed, "Award", typeof(Animator));
		passed.TranslationPanel = translation;
		passed.StatisticsPanel = statistics;
		passed.RateDialog = rateDialog;
		var medals = new List<string>();
		// Twelve names, ordered medal first, then part: index = medal × 4 + part, so
		// SilverSpicaRight is 1 × 4 + 2 = 6.
		foreach (string medal in new[] { "Gold", "Silver", "Bronze" })
			foreach (string part in new[] { "Medal", "SpicaLeft", "SpicaRight", "Banner" })
				medals.Add(medal + part);
		passed.sprites = Sprites(medals.ToArray());
		localized.Add(Button(levelPassed, "NextButton", "Next", passed.OnNextLevel));
		localized.Add(Button(levelPassed, "ReplayButton", "Replay", passed.OnReplayLevel));
		localized.Add(Button(levelPassed, "TranslateButton", "Translate", passed.OnTanslate));
		localized.Add(Button(levelPassed, "StatisticsButton", "Statistics", passed.OnStatistics));

		// Statistics
		Statistics stats = statistics.AddComponent<Statistics>();
		stats.RouterAdapterGameObject = canvas;
		stats.AnagramDialog = anagramDialog;
		stats.ImageMedal = Node(statistics, "StatisticsMedal", typeof(Image));
		stats.ScoreValue = Label(statistics, "StatisticsScore", "").gameObject;
		stats.LevelValue = Label(statistics, "StatisticsLevel", "").gameObject;
		stats.TimeValue = Label(statistics, "StatisticsTime", "").gameObject;
		stats.TablePanel = Node(statistics, "StatisticsTable");
		stats.StatisticsCell = prefabs.statisticsCell;
		// Three sprites, indexed 0 Gold, 1 Silver, 2 Bronze.
		stats.sprites = Sprites("Gold", "Silver", "Bronze");
		localized.Add(Button(statistics, "StatisticsBack", "Back", pop));

		AnagramDialog anagram = anagramDialog.AddComponent<AnagramDialog>();
		anagram.WordText = Label(anagramDialog, "AnagramWord", "").gameObject;
		anagram.AnagramText = Label(anagramDialog, "AnagramOf", "").gameObject;
		localized.Add(Button(anagramDialog, "AnagramOk", "OK", pop));

		// Translations
		Translation translate = translation.AddComponent<Translation>();
		translate.RouterAdapterGameObject = canvas;
		translate.TablePanel = Node(translation, "TranslationTable");
		translate.TranslationCell = prefabs.translationCell;
		translate.TranslationDialog = translationDialog;
		// Translation takes the Text components for its two language labels, while most fields
		// here take GameObjects.
		translate.MainLanuguageText = Label(translation, "MainLanguage", "");
		translate.TranslationText = Label(translation, "TranslationLanguage", "");
		localized.Add(Button(translation, "TranslationBack", "Back", pop));

		TranslationDialog translateDialog = translationDialog.AddComponent<TranslationDialog>();
		translateDialog.WordText = Label(translationDialog, "TranslationWord", "").gameObject;
		translateDialog.TranslationText = Label(translationDialog, "TranslationAll", "").gameObject;
		localized.Add(Button(translationDialog, "TranslationOk", "OK", pop));

		// Records
		Records recordsScript = records.AddComponent<Records>();
		localized.Add(Label(records, "AverageTitle", "Average"));
		recordsScript.AverageValue = Label(records, "AverageValue", "").gameObject;
		recordsScript.AverageProgress = Node(records, "AverageProgress", typeof(Image));
		recordsScript.TablePanel = Node(records, "RecordsTable");
		recordsScript.RecordsCell = prefabs.recordsCell;
		localized.Add(Button(records, "RecordsBack", "Back", pop));

		// Shop
		Shop shopScript = shop.AddComponent<Shop>();
		shopScript.OpenIABManager = iabObject;
		// The label is renamed from "RemoveAdsButtonLabel" to "RemoveAdsPrice", so a name lookup
		// finds it under that name. It stays out of the localized list, so the price text is left
		// alone.
		Text removeAdsPrice = Button(shop, "RemoveAdsButton", "N/A", shopScript.BuyRemoveAds);
		removeAdsPrice.name = "RemoveAdsPrice";
		// The button node and its price label go to separate Shop fields.
		shopScript.buttonRemoveAdsObj = removeAdsPrice.transform.parent.gameObject;
		shopScript.textRemoveAdsObj = removeAdsPrice.gameObject;
		Text endlessPrice = Button(shop, "EndlessHintsButton", "N/A", shopScript.BuyEndlessToolTip);
		endlessPrice.name = "EndlessHintsPrice";
		shopScript.buttonEndlessToolTipObj = endlessPrice.transform.parent.gameObject;
		shopScript.textEndlessToolTipObj = endlessPrice.gameObject;
		localized.Add(Label(shop, "RemoveAdsTitle", "Remove ads"));
		localized.Add(Label(shop, "EndlessHintsTitle", "Endless hints"));
		localized.Add(Button(shop, "ShopBack", "Back", pop));
		// Each of the three purchase dialogs gets a text showing its own name, for example
		// "RemoveAdsDialogText" reading "RemoveAdsDialog", and an OK that pops.
		foreach (GameObject dialog in new[] { removeAdsDialog, endlessDialog, errorDialog })
		{
			localized.Add(Label(dialog, dialog.name + "Text", dialog.name));
			localized.Add(Button(dialog, dialog.name + "Ok", "OK", pop));
		}

		// Options
		GameOptions gameOptions = options.AddComponent<GameOptions>();
		gameOptions.RouterAdapter = canvas;
		// Toggle and Slider return RectTransforms, the type the GameOptions fields expect. The
		// handlers are called without the new value.
		gameOptions.musicEnableCheckBoxTransform = Toggle(options, "MusicToggle", gameOptions.ChangeMusicEnable);
		gameOptions.musicVolumeSliderTransform = Slider(options, "MusicVolume", gameOptions.ChangeMusicValue);
		gameOptions.sfxEnableCheckBoxTransform = Toggle(options, "SoundToggle", gameOptions.ChangeSFXEnable);
		gameOptions.sfxVolumeSliderTransform = Slider(options, "SoundVolume", gameOptions.ChangeSFXValue);
		gameOptions.vibrationEnableCheckBoxTransform = Toggle(options, "VibrationToggle", gameOptions.ChangeVibratinEnable);
		// The percent labels start empty and stay out of localization.
		gameOptions.MusicVolumePercents = Label(options, "MusicVolumePercents", "");
		gameOptions.SFXVolumePercents = Label(options, "SoundVolumePercents", "");
		localized.Add(Label(options, "MusicTitle", "Music"));
		localized.Add(Label(options, "SoundTitle", "Sound"));
		localized.Add(Label(options, "VibrationTitle", "Vibration"));
		localized.Add(Button(options, "ApplyButton", "Apply", gameOptions.OnButtonOptionsApplyClick));
		localized.Add(Button(options, "OptionsBack", "Back", pop));

		// Dictionaries
		Dictionaries dictionariesScript = dictionaries.AddComponent<Dictionaries>();
		dictionariesScript.TablePanel = Node(dictionaries, "DictionariesTable");
		dictionariesScript.DictionariesCell = prefabs.dictionariesCell;
		localized.Add(Button(dictionaries, "DictionariesBack", "Back", pop));

		// About, with the tester digits and the social pages
		AboutDialog aboutScript = about.AddComponent<AboutDialog>();
		// Social shares the About page with AboutDialog and supplies the handlers for the four
		// social buttons.
		Social social = about.AddComponent<Social>();
		GameObject aboutScroll = Node(about, "AboutScroll");
		Text aboutText = Label(aboutScroll, "AboutText", "");
		localized.Add(aboutText);
		aboutScroll.AddComponent<ScrollRect>().content = (RectTransform)aboutText.transform;
		aboutScript.AboutText = aboutText.gameObject;
		// With a null handler, Button binds no listener. AboutDialog gets the button nodes.
		aboutScript.Button1 = Button(about, "Button1", "1", null).transform.parent.gameObject;
		aboutScript.Button2 = Button(about, "Button2", "2", null).transform.parent.gameObject;
		aboutScript.Button3 = Button(about, "Button3", "3", null).transform.parent.gameObject;
		aboutScript.AdMobObject = adMobObject;
		// These four labels are not in the localized list, so their texts stay as given.
		Button(about, "TwitterButton", "Twitter", social.OnTwitter);
		Button(about, "GooglePlusButton", "Google+", social.OnGooglePlus);
		Button(about, "VkButton", "VK", social.OnVk);
		Button(about, "FacebookButton", "Facebook", social.OnFacebook);
		localized.Add(Button(about, "AboutBack", "Back", pop));

		// Rate prompt
		RateDialog rate = rateDialog.AddComponent<RateDialog>();
		rate.RouterAdapterGameObject = canvas;
		localized.Add(Label(rateDialog, "RateQuestion", "Rate the game?"));
		localized.Add(Button(rateDialog, "RateButton", "Rate", rate.OnRate));
		localized.Add(Button(rateDialog, "LaterButton", "Later", rate.OnLater));
		localized.Add(Button(rateDialog, "NeverButton", "Never", rate.OnNever));
		// This button is placed on the About page but bound to the rate dialog's component.
		localized.Add(Button(about, "RateResetButton", "Ask to rate again", rate.OnRateReset));

		// Watch a video or buy hints
		BuyOrWatchWithVungle watch = buyOrWatch.AddComponent<BuyOrWatchWithVungle>();
		watch.RouterAdapter = canvas;
		watch.ToolTipDialog = toolTipDialog;
		watch.Pause = pause;
		watch.ProgressIcon = Node(buyOrWatch, "ProgressIcon", typeof(Image));
		localized.Add(Label(buyOrWatch, "NoHintsText", "No hints left"));
		Text watchLabel = Button(buyOrWatch, "WatchButton", "Watch", watch.OnButtonWatchVideoClick);
		localized.Add(watchLabel);
		// The label has no Button of its own, so GetComponentInParent climbs to the button node it
		// was made under.
		watch.WatchButton = watchLabel.GetComponentInParent<Button>();
		// The Buy button calls the IAB manager directly, while the Shop's endless-hints button
		// goes through Shop.
		localized.Add(Button(buyOrWatch, "BuyButton", "Buy", iab.BuyEndlessToolTip));
		localized.Add(Button(buyOrWatch, "BuyOrWatchClose", "Close", pop));

		// Pause
		PauseController pauseController = pause.AddComponent<PauseController>();
		pauseController.RouterAdapterGameObject = canvas;
		pauseController.AdMobObject = adMobObject;
		pauseController.MainMenu = mainMenu;
		localized.Add(Label(pause, "PauseTitle", "Pause"));
		localized.Add(Button(pause, "ResumeButton", "Resume", pop));
		localized.Add(Button(pause, "PauseReplay", "Replay", pauseController.OnReplay));
		localized.Add(Button(pause, "HomeButton", "Home", pauseController.OnHome));

		// Exit
		localized.Add(Label(exitDialog, "ExitQuestion", "Exit the game?"));
		// Only this button calls router.Exit. The exit dialog's No button pops.
		localized.Add(Button(exitDialog, "YesButton", "Yes", router.Exit));
		localized.Add(Button(exitDialog, "NoButton", "No", pop));

		// Tutorial: the same play field, a finger, four instruction texts and its own hint popup.
		Help help = tutorial.AddComponent<Help>();
		tutorial.AddComponent<StateMashineTutorial>();
		tutorial.AddComponent<TutorialConfig>();
		// A second Hud, under tutorial. Its child names repeat GamePlay's (LevelValue, Cell0 to
		// Cell15…), so a name lookup depends on which page is active and on Host.Find taking the
		// last match.
		Hud tut = new Hud(tutorial, prefabs, audioEffects);
		help.LevelValue = tut.levelValue;
		help.TimeText = tut.timeText;
		help.ScoreValue = tut.scoreValue;
		help.ResultText = tut.resultText;
		help.ToolTipsCount = tut.toolTipsCount;
		help.ToolTipsCountText = tut.toolTipsCountText;
		help.ProgressBar = tut.progressBar;
		help.BallPanel = tut.ballPanel;
		help.PlayBallPrefab = prefabs.ball;
		help.AudioEffects = audioEffects;
		help.RouterAdapter = canvas;
		help.TerminateTutorialDialog = terminateDialog;
		// The finger is parented to the tutorial's ball panel, so it sits among the sixteen cells.
		help.FingerObj = Node(tut.ballPanel, "Finger", typeof(Image));
		help.BackspaceButton = Button(tutorial, "TutorialBackspace", "<", help.OnRemoveLastLetter).transform.parent.gameObject;
		help.Buttons = Node(tutorial, "Buttons");
		// Clear, Hint and Skip sit under the Buttons node, which Help also receives.
		help.ButtonClear = Button(help.Buttons, "TutorialClear", "Clear", help.OnClearText).transform.parent.gameObject;
		// Hint gets no listener here.
		help.ButtonToolTip = Button(help.Buttons, "TutorialHint", "Hint", null).transform.parent.gameObject;
		help.ButtonSkip = Button(help.Buttons, "TutorialSkip", "Skip", help.OnSkipWord).transform.parent.gameObject;
		help.MarkImage = Node(tutorial, "MarkImage", typeof(Image));
		help.ProgressImage = Node(tutorial, "TutorialProgress", typeof(Image));
		GameObject[] texts = new GameObject[4];
		// The four texts alternate at x = 1200, −1200, 1200, −1200 (i even gives 1200), all at y =
		// 600. They start inactive but are still localized.
		for (int i = 0; i < 4; i++)
		{
			Text t = Label(tutorial, "TutorialText" + (i + 1), "");
			t.transform.localPosition = new Vector3(i % 2 == 0 ? 1200 : -1200, 600, 0);
			t.gameObject.SetActive(false);
			localized.Add(t);
			texts[i] = t.gameObject;
		}
		help.FirstTextObj = texts[0];
		help.SecondTextObj = texts[1];
		help.ThirdTextObj = texts[2];
		// The field names are used as declared.
		help.FoursTextObj = texts[3];
		help.ToolTips = Node(tutorial, "ToolTips");
		help.ToolTipsTextParent = Node(help.ToolTips, "ToolTipsTextParent");
		help.ToolTipsText = Label(help.ToolTipsTextParent, "TutorialToolTipsText", "").gameObject;
		// The tutorial hint popup's OK has no listener bound here.
		help.ToolTipsButtonOk = Button(help.ToolTipsTextParent, "TutorialToolTipOk", "OK", null).transform.parent.gameObject;
		// The terminate dialog's config is pointed at the tutorial page object, not at the Help
		// component.
		terminateDialog.AddComponent<PauseTurorialConfig>().Help = tutorial;
		localized.Add(Label(terminateDialog, "TerminateQuestion", "Stop the tutorial?"));
		localized.Add(Button(terminateDialog, "ContinueButton", "Continue", help.OnResume));
		localized.Add(Button(terminateDialog, "StopButton", "Stop", help.OnBreak));

		// Added last, once every localized Text exists. The list of Texts becomes an array of
		// their GameObjects.
		canvas.AddComponent<LocalizationAdapter>().textObjects = localized.Select(t => t.gameObject).ToArray();

		// Order of the eleven roots: cameras, event system, services, audio, share, the two debug
		// objects, then the canvas holding all screens.
		roots.AddRange(new[] { mainCamera, bannerCamera, eventSystem, adMobObject, iabObject, music, audioEffects, shareObject, fps, reporter, canvas });
		return roots;
	}

	/// <summary>The play field's text and controls, shared by GamePlay and the tutorial.</summary>
	class Hud
	{
		/// <summary>
		/// Each field holds a GameObject, including the Text holders, because that is what
		/// GamePlay's and Help's fields take.
		/// </summary>
		public GameObject levelValue, timeText, scoreValue, resultText, toolTipsCount, toolTipsCountText, progressBar, ballPanel;

		/// <summary>
		/// Built twice, once per page, with the same child names each time.
		/// </summary>
		public Hud(GameObject page, Prefabs prefabs, GameObject audioEffects)
		{
			levelValue = Label(page, "LevelValue", "").gameObject;
			timeText = Label(page, "TimeText", "").gameObject;
			scoreValue = Label(page, "ScoreValue", "").gameObject;
			// ResultText is a child of an Image panel rather than of the page.
			GameObject resultPanel = Node(page, "ResultPanel", typeof(Image));
			resultText = Label(resultPanel, "ResultText", "").gameObject;
			toolTipsCount = Node(page, "ToolTipsCount");
			toolTipsCountText = Label(toolTipsCount, "ToolTipsCountText", "").gameObject;
			progressBar = Node(page, "ProgressBar");
			// ProgressBar and ChangeLevelProgressText share one object. progressImage is the Image
			// component, progressText the Text.
			ProgressBar bar = progressBar.AddComponent<ProgressBar>();
			bar.progressImage = Node(progressBar, "ProgressImage", typeof(Image)).GetComponent<Image>();
			bar.progressText = Label(progressBar, "ProgressText", "");
			progressBar.AddComponent<ChangeLevelProgressText>();
			ballPanel = Node(page, "BallPanel");
			// Sixteen cells on a 4 × 4 grid 220 apart, centred on the origin: x = −330 + 220 ×
			// column, y = 330 − 220 × row. Cell 5 is column 1, row 1, at (−110, 110), and cell 15
			// at (330, −330).
			for (int i = 0; i < 16; i++)
			{
				GameObject cell = Node(ballPanel, "Cell" + i, typeof(Image), typeof(Animator), typeof(Button));
				cell.transform.localPosition = new Vector3(-330 + 220 * (i % 4), 330 - 220 * (i / 4), 0);
			}
		}
	}

	/// <summary>Prefabs stay out of the scene, so their scripts never run there.</summary>
	class Prefabs
	{
		/// <summary>
		/// One template for each kind of generated item: play balls, level buttons, and table rows.
		/// </summary>
		public GameObject ball, levelButton, levelLocked, levelEmpty, recordsCell, statisticsCell, translationCell, dictionariesCell;

		public Prefabs()
		{
			// A ball is an Image and Button with a "Letter" text child that starts empty.
			ball = new GameObject("Ball", typeof(Image), typeof(Button));
			Label(ball, "Letter", "");

			levelButton = new GameObject("LevelButton", typeof(Image), typeof(Button));
			Label(levelButton, "Label", "");
			levelLocked = new GameObject("LevelLocked", typeof(Image));
			// Sprites returns an array, so [0] takes the one sprite named "Locked".
			levelLocked.GetComponent<Image>().sprite = Sprites("Locked")[0];
			// The empty-level template has no components beyond its transform.
			levelEmpty = new GameObject("LevelEmpty");

			recordsCell = new GameObject("RecordsCell");
			RecordsCell rc = recordsCell.AddComponent<RecordsCell>();
			rc.LevelValue = Label(recordsCell, "RecordLevel", "").gameObject;
			rc.ScoreValue = Label(recordsCell, "RecordScore", "").gameObject;
			rc.ProgressSlider = Node(recordsCell, "RecordProgress", typeof(Image));

			statisticsCell = new GameObject("StatisticsCell");
			StatisticsCell sc = statisticsCell.AddComponent<StatisticsCell>();
			// The statistics row's word text and result icon sit inside its button node.
			sc.WordResultButton = Node(statisticsCell, "ResultButton", typeof(Image), typeof(Button));
			sc.WordValue = Label(sc.WordResultButton, "Word", "").gameObject;
			Node(sc.WordResultButton, "ResultIcon", typeof(Image));
			sc.ScoreValue = Label(statisticsCell, "WordScore", "").gameObject;
			sc.TimeValue = Label(statisticsCell, "WordTime", "").gameObject;
			// Row sprites in index order: Good, Anagram, Skipped.
			sc.sprites = Sprites("Good", "Anagram", "Skipped");

			translationCell = new GameObject("TranslationCell");
			TranslationCell tc = translationCell.AddComponent<TranslationCell>();
			tc.WordValue = Label(translationCell, "Word", "").gameObject;
			tc.MoreTranslationButton = Node(translationCell, "MoreButton", typeof(Image), typeof(Button));
			tc.TranslationValue = Label(tc.MoreTranslationButton, "Translation", "").gameObject;

			dictionariesCell = new GameObject("DictionariesCell");
			DictionariesCell dc = dictionariesCell.AddComponent<DictionariesCell>();
			dc.RadioButton = Node(dictionariesCell, "RadioButton", typeof(Image), typeof(Button));
			dc.LanguageText = Label(dc.RadioButton, "Language", "").gameObject;
			// CheckedImage is given a Text showing a check mark, not an Image.
			dc.CheckedImage = Label(dc.RadioButton, "Checked", "\u2713").gameObject;
		}
	}

	static GameObject Node(GameObject parent, string name, params Type[] components)
	{
		var go = new GameObject(name, components);
		// With worldPositionStays set to false, the new child keeps its local position, rotation
		// and scale as created instead of being adjusted to the parent.
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static GameObject Screen(GameObject container, string name)
	{
		// Pages and dialogs alike get the canvas's full 1080 by 1920 size.
		GameObject screen = Node(container, name);
		((RectTransform)screen.transform).sizeDelta = new Vector2(1080, 1920);
		return screen;
	}

	static Text Label(GameObject parent, string name, string text)
	{
		// Each label lives on a new child node named after it, so a lookup by name finds the
		// Text's own object.
		Text label = Node(parent, name).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>A button named name with its label as child "(name)Label"; returns the label.</summary>
	static Text Button(GameObject parent, string name, string text, UnityAction onClick)
	{
		// The handler goes on the parent node's Button, not on the label, so callers that need the
		// button take label.transform.parent.
		GameObject button = Node(parent, name, typeof(Image), typeof(Button));
		// A null handler leaves the button with no listener from this helper.
		if (onClick != null)
			button.GetComponent<Button>().onClick.AddListener(onClick);
		return Label(button, name + "Label", text);
	}

	static RectTransform Toggle(GameObject parent, string name, UnityAction onChange)
	{
		// The check mark is the Toggle's graphic and starts inactive.
		GameObject toggle = Node(parent, name, typeof(Image), typeof(Toggle));
		toggle.GetComponent<Toggle>().graphic = Label(toggle, name + "Check", "\u2713");
		toggle.GetComponent<Toggle>().graphic.gameObject.SetActive(false);
		// The listener ignores the new bool and calls the parameterless handler, which has to read
		// the state itself.
		toggle.GetComponent<Toggle>().onValueChanged.AddListener(v => onChange());
		return (RectTransform)toggle.transform;
	}

	static RectTransform Slider(GameObject parent, string name, UnityAction onChange)
	{
		// Fixed at 800 by 60; the slider's value is likewise dropped before its handler runs.
		GameObject slider = Node(parent, name, typeof(Image), typeof(Slider));
		((RectTransform)slider.transform).sizeDelta = new Vector2(800, 60);
		slider.GetComponent<Slider>().onValueChanged.AddListener(v => onChange());
		return (RectTransform)slider.transform;
	}

	/// <summary>Blank placeholder art, one sprite a name.</summary>
	static Sprite[] Sprites(params string[] names)
	{
		var sprites = new Sprite[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Each name gets its own new 200 by 200 texture. The rect covers all of it with a
			// centred pivot, and sprites[i] carries names[i].
			sprites[i] = Sprite.Create(new Texture2D(200, 200), new Rect(0, 0, 200, 200), new Vector2(0.5f, 0.5f));
			sprites[i].name = names[i];
		}
		return sprites;
	}
}
