/*
 * Plays a Vungle video when the watch button is clicked. When the video ends it pops the current
 * dialog with PopSilent, pushes the tooltip dialog, and sets
 * StaticVariables.curLevelEndlessToolTip. The static flags are shared by every instance: isInited
 * makes Vungle.init run once, and isStarted blocks a second playback while one is running. During
 * playback the button is disabled and a progress icon animates. On every enable, a web request
 * decides whether the button is usable. StaticVariables.vungleStarted tells the other pause
 * handlers to leave the ads alone during the video.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BuyOrWatchWithVungle : MonoBehaviour {

	public GameObject RouterAdapter;
	public GameObject ToolTipDialog;
	public GameObject Pause;
	RouterAdapter routerAdapter;

    public GameObject ProgressIcon;
	public Button WatchButton;
	// Use this for initialization
	void Start () {	
	
	}
	
    private static bool isInited = false;
    private static bool isStarted = false;

    void Awake()
    {
		routerAdapter = RouterAdapter.GetComponent<RouterAdapter>();
        progressImage = ProgressIcon.GetComponent<Image>();
        Init();
	}

    private void Init()
    {
        if (!isInited)
        {
            Vungle.init("VUNGLE_ANDROID_APP_ID", "VUNGLE_IOS_APP_ID");
            isInited = true;
        }
    }

    public void OnButtonWatchVideoClick()
    {
        if (!isStarted)
        {
            isStarted = true;
            StaticVariables.vungleStarted = true;
            // The handler is added for each playback and removed in onAdEndedEvent, so it runs
            // once per video.
            Vungle.onAdEndedEvent += onAdEndedEvent;
            Vungle.playAd(false, string.Empty, 6);
            WatchButton.interactable = false;
            showProgressIcon();
        }
	}

    private void onAdEndedEvent()
    {
        isStarted = false;
        Vungle.onAdEndedEvent -= onAdEndedEvent;
        StaticVariables.curLevelEndlessToolTip = true;
        hideProgressIcon();
        WatchButton.interactable = true;
        routerAdapter.PopSilent();
        routerAdapter.Push(ToolTipDialog);
    }

	/// <summary>
	/// Clears vungleStarted but not isStarted, which is reset in OnEnable.
	/// </summary>
	void OnDisable(){
		StaticVariables.vungleStarted = false;
        hideProgressIcon();
	}


	void OnEnable () {
        isStarted = false;
        WatchButton.interactable = true;
        hideProgressIcon();

        // The button is first enabled and then overridden when the request finishes: enabled if it
        // succeeded, disabled if it failed.
        StartCoroutine(checkInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                // handle connection status here
                WatchButton.interactable = true;
            }
            else
            {
                // handle disconnection status here
                WatchButton.interactable = false;
            }
        }));
	}

    private IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW("http://connectivity-check.example");
        yield return www;
        // Any non-null error, whatever its cause, counts as no connection.
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

    private void hideProgressIcon()
    {
        showProgress = false;
        ProgressIcon.SetActive(false);
    }

    private void showProgressIcon()
    {
        showProgress = true;
        ProgressIcon.SetActive(true);
        // Each showing starts again from an empty clockwise fill.
        progressImage.fillClockwise = true;
        progressImage.fillAmount = 0f;
    }

    private bool showProgress = false;
    private Image progressImage;

    private const float PROGRESS_CYCLE_TIME = 2.0f;
    private float progressTime = 0f;

    void Update()
    {
        if (showProgress)
        {
            progressTime += Time.deltaTime;

            // 0f -> 1f -> 0f

            if (progressTime < PROGRESS_CYCLE_TIME/2.0f)
            {
                // Over a 2 s cycle the first half fills clockwise, for example 0.5 at t=0.5.
                progressImage.fillAmount = (2.0f) * progressTime / PROGRESS_CYCLE_TIME;
            }
            else if (progressTime < PROGRESS_CYCLE_TIME)
            {
                if (progressImage.fillClockwise)
                {
                    progressImage.fillClockwise = false;
                }
                // The second half shrinks with the direction flipped, for example 2 - 1.5 = 0.5 at
                // t=1.5.
                progressImage.fillAmount = 2.0f - (2.0f) * progressTime / PROGRESS_CYCLE_TIME;
            }
            else
            {
                // At 2 s or more the fill is left unchanged for that frame, and the time and
                // direction restart.
                progressTime = 0f;
                progressImage.fillClockwise = true;
            }
        }
    }
}
