/*
 * Sends Escape on this route to the Help component's pause.
 */
using UnityEngine;
using UnityEngine.UI;


public class TutorialConfig : MonoBehaviour, IRouteConfig
{
    public void OnEscapeEvent(RouterAdapter routerAdapter)
    {
        Help help = gameObject.GetComponent<Help>();
        help.OnPause();
    }
}
