/*
 * Resets the tooltip text to its parent's origin whenever the dialog is enabled, and closes the
 * dialog by popping the router adapter.
 */
using UnityEngine;

public class ToolTipDialog : MonoBehaviour
{
    public GameObject ToolTipText;
    public GameObject RouterAdapterGameObject;

    private RectTransform toolTipTextRT;
    private RouterAdapter routerAdapter;

	// Use this for initialization
	void Awake()
	{
	    this.toolTipTextRT = this.ToolTipText.GetComponent<RectTransform>();
        this.routerAdapter = this.RouterAdapterGameObject.GetComponent<RouterAdapter>();
	}

    void OnEnable()
    {
        // Position is reset on every enable, so an earlier offset does not carry over.
        this.toolTipTextRT.localPosition = Vector3.zero;        
    }

    public void ClosePanel()
    {
        this.routerAdapter.Pop();
    }
}
