// Stand-in for the Vungle video-ad plug-in: a plain stand-in with no ad server. A video started with
// playAd plays and ends on the next frame, raising onAdEndedEvent.
using System;
using UnityEngine;

public static class Vungle
{
	public static event Action onAdEndedEvent;

	public static void init(string androidAppId, string iosAppId)
	{
	}

	public static void playAd(bool incentivized, string user, int orientation)
	{
		Debug.Log("Video ad playing");
		Engine.NextFrame(() =>
		{
			if (onAdEndedEvent != null)
				onAdEndedEvent();
		});
	}
}
