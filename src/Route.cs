/*
 * Holds one named UI route: its object, page or dialog kind, show and hide callbacks, and slide
 * settings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class Route
{
	public string           name;
	public RouteType             type;
	public GameObject       uiObject;
	public UnityAction      OnShow;
	public UnityAction      OnHide;
	//for animation
	public ANIM_MODE        animationMode;
	public float            animationTime;
}
