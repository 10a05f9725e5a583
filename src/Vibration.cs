using UnityEngine;

/// <summary>
/// Vibrates the device through the engine; the duration is not passed on.
/// </summary>
public static class Vibration
{
	public static void Vibrate(long milliseconds)
	{
		Handheld.Vibrate();
	}
}
