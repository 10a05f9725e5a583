/*
 * On escape, resumes through the Help component on the assigned Help object.
 */
using UnityEngine;

public class PauseTurorialConfig : MonoBehaviour, IRouteConfig
{
    public GameObject Help;

	public void OnEscapeEvent(RouterAdapter routerAdapter) 
    {
        Help h = Help.GetComponent<Help>();
        h.OnResume();
    }
}
