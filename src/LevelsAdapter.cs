/*
 * On every enable, rebuilds the level grid for as many levels as the stored maxLevel unlocks. It
 * also sets the selection callback, which records the chosen level, flags a level start and slides
 * the gameplay screen down.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(LevelsView))]
public class LevelsAdapter : MonoBehaviour 
{
	public GameObject RouterAdapterGameObject;
	public GameObject GamePlayObject;

	public GameObject PauseGameObject;

	#region Private Variables

	private RouterAdapter routerAdapter;

	private UnityAction addPauseMenuAfterAnimation;

	#endregion

	// Use this for initialization
	void Start () 
	{
		// Unity runs Start after the first OnEnable, but the selection callback reads this field
		// only when a level is picked.
		routerAdapter = RouterAdapterGameObject.GetComponent<RouterAdapter> ();

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnEnable()
	{
		LevelsView levelsView = gameObject.GetComponent<LevelsView> ();
		if (levelsView != null)
		{
			levelsView.levelsAvailable = PlayerPrefsEncypted.getInstance().maxLevel;
			levelsView.Build ();
			// Assignment replaces any earlier callback, so repeated enables never stack handlers.
			levelsView.OnLevelSelected = (number) => {
				StaticVariables.curLevel = number;
				StaticVariables.startLevel = true;
				routerAdapter.PushAnimated(GamePlayObject,ANIM_MODE.DOWN,0.3f);
			};
		}
	}
}
