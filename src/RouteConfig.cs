/*
 * On escape, only writes a fixed message to the Unity debug log.
 */
using UnityEngine;

public class RouteConfig : MonoBehaviour, IRouteConfig
{
	public void OnEscapeEvent(RouterAdapter routerAdapter) 
	{
	    Debug.Log ("test");
	}
}
