/*
 * On escape, calls the router adapter's PopSilent twice in a row.
 */
using UnityEngine;

public class LevelPassConfig : MonoBehaviour, IRouteConfig
{
	public void OnEscapeEvent(RouterAdapter routerAdapter) 
	{
	    routerAdapter.PopSilent();
	    routerAdapter.PopSilent();
	}
}
