/*
 * Main menu buttons push the records or shop panel from the right, or level selection from the
 * left, each over 0.3 seconds. This goes through the RouterAdapter component found on the
 * referenced object in Awake.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// A GameObject carrying the RouterAdapter component of the same name.
	/// </summary>
	public GameObject RouterAdapter;


	public GameObject RecordsPanel;
	public GameObject ShopPanel;
	public GameObject Levels;

	private RouterAdapter routerAdapter;

	private void Awake ()
	{
		routerAdapter = RouterAdapter.GetComponent<RouterAdapter> ();
	}

	public void OnRecordButton ()
	{
		routerAdapter.PushAnimated (RecordsPanel, ANIM_MODE.RIGHT, 0.3f);
	}

	public void OnShopButton ()
	{
		routerAdapter.PushAnimated (ShopPanel, ANIM_MODE.RIGHT, 0.3f);
	}

	public void OnPlay ()
	{
		routerAdapter.PushAnimated (Levels, ANIM_MODE.LEFT, 0.3f);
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
