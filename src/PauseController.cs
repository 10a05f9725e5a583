/*
 * Pause screen. Its banner is shown while the screen is enabled and hidden when it is disabled.
 * Replay sets restartLevel and pops back, and Home hides the banner and jumps to the main menu
 * with PushFirstAnimated.
 */
using UnityEngine;

public class PauseController : MonoBehaviour
{
	public GameObject RouterAdapterGameObject;
	public GameObject AdMobObject;
	public GameObject MainMenu;

	#region Private Variables

	private RouterAdapter routerAdapter;
	private AdMob adMob;
	#endregion

	private void Awake ()
	{
		routerAdapter = RouterAdapterGameObject.GetComponent<RouterAdapter> ();

		adMob = AdMobObject.GetComponent<AdMob> ();
	}

	private void OnEnable()
	{
		adMob.ShowPauseBanner();
	}

	private void OnDisable()
	{
		adMob.HidePauseBanner();
	}

	public void OnReplay ()
	{
		StaticVariables.restartLevel = true;
		routerAdapter.Pop ();
	}

	public void OnHome ()
	{
		if (adMob != null) {
			adMob.HidePauseBanner ();
		}
		routerAdapter.PushFirstAnimated (MainMenu);
	}
}
