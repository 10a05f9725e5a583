/*
 * Caps the frame rate at 15 frames per second when this object wakes.
 */
using UnityEngine;

public class InitGame : MonoBehaviour
{
	private void Start ()
	{
	
	}

	private void Awake ()
	{
		Application.targetFrameRate = 15;
	}
}
