/*
 * Forwards each OnGUI call to the Reporter on the same object, which is fetched once in Awake.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class ReporterGUI : MonoBehaviour
{
	Reporter reporter;

	void Awake()
	{
		reporter = gameObject.GetComponent<Reporter>();
	}

	void OnGUI()
	{ 
		reporter.OnGUIDraw ();
	}
}
