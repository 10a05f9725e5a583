/*
 * Captures the rendered screen to a PNG and, on Android, hands it to other apps through a send
 * intent with localized title and message text; on other platforms the file is only saved under
 * the app's data folder. saveScreen renders every camera into one render texture, with the main
 * camera's viewport widened to the full screen and the banner hidden, then reads the pixels back
 * and writes the encoded bytes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using System.IO;

public class Share : MonoBehaviour {

	public Camera MainCamera;
	public GameObject BannerPanel;

	private string file = "WordsConstructor_Screenshot.png";

	private string albumName = "MyScreenshots";

	private string pcDirectory = "Screens";

	public void OnButtonShareClick(){
		Localization localization = Localization.getInstance();
		string shareTitle = localization.Strings["ShareTitle"];
		string shareMessage = localization.Strings["ShareMessage"];
		// The intent carries the image as a file URI stream plus text and subject extras, and the
		// current Unity activity starts it.
		if (Application.platform == RuntimePlatform.Android)
        {
			// The path climbs four levels from the app's persistent data folder to reach the
			// shared DCIM folder; the album folder is created when it is missing.
			string path = Path.GetFullPath( Application.persistentDataPath + "/../../../../DCIM/" + albumName + "/" + file );
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			saveScreen(path);
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + path);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<AndroidJavaObject>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareTitle);
			intentObject.Call<AndroidJavaObject>("setType", "image/png");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
		}
		else
		{
			saveToPC(file);
		}
	}

	/// <summary>
	/// Each capture overwrites the same file name in that folder.
	/// </summary>
	private void saveToPC(string screenshotFilename){
		string directory = Application.persistentDataPath + "/" + pcDirectory;
		if (!Directory.Exists(directory))
        {
			Directory.CreateDirectory(directory);
		}
		saveScreen(directory + "/" + screenshotFilename);
	}

	void saveScreen(string filename)
    {
		Rect screenRect = Camera.main.rect;
		Camera.main.rect = new Rect(0, 0, 1, 1);
		BannerPanel.SetActive(false);
		Debug.Log("capture");
		int resWidth = Screen.width;
		int resHeight = Screen.height;

		RenderTexture RT = new RenderTexture(resWidth, resHeight, 24);

		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		// Cameras render into the same texture in the order Camera.allCameras lists them, and each
		// camera's own target is put back afterwards.
		foreach (Camera cam in Camera.allCameras)
        {
			var saveTargetTexture = cam.targetTexture;
			cam.targetTexture = RT;
			cam.Render();
			cam.targetTexture = saveTargetTexture;
		}
		// ReadPixels copies from the active render texture, so RT must be active at this point.
		RenderTexture.active = RT;
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
        MainCamera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(RT);
		// The Texture2D still holds the pixels after the render texture is destroyed.
		byte[] bytes = screenShot.EncodeToPNG();
		Destroy(screenShot);
		// The banner and viewport are restored even when writing the file fails.
		try
		{
			File.WriteAllBytes(filename, bytes);
		}
		finally
		{
			BannerPanel.SetActive(true);
			Camera.main.rect = screenRect;
		}
	}
}
