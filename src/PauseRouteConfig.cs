/*
 * On escape, pushes the assigned pause object onto the router adapter.
 */
using UnityEngine;

public class PauseRouteConfig : MonoBehaviour, IRouteConfig
{
	public GameObject PauseGameObject;

	public void OnEscapeEvent(RouterAdapter routerAdapter)
	{
		routerAdapter.Push(PauseGameObject);
	}
}
