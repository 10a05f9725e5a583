/*
 * Options screen bound to the shared GameSettings instance. OnEnable copies the stored music,
 * sound-effect and vibration settings into the toggles and sliders. The Change handlers then write
 * each control's value straight back into that instance as the user edits. Nothing reaches storage
 * until Apply calls Save; the apply button saves first and then pops the screen through the router
 * adapter.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOptions : MonoBehaviour {
	public GameObject RouterAdapter;
	public RectTransform musicEnableCheckBoxTransform;
	public RectTransform musicVolumeSliderTransform;
	public RectTransform sfxEnableCheckBoxTransform;
	public RectTransform sfxVolumeSliderTransform;
	public RectTransform vibrationEnableCheckBoxTransform;
	public Text MusicVolumePercents;
	public Text SFXVolumePercents;

	RouterAdapter routerAdapter;
	Toggle musicEnableCheckBox;
	Toggle sfxEnableCheckBox;
	Toggle vibrationEnableCheckBox;
	Slider musicVolumeSlider;
	Slider sfxVolumeSlider;

	// Use this for initialization
	void Awake () {		
		routerAdapter = RouterAdapter.GetComponent<RouterAdapter>();
		musicEnableCheckBox = musicEnableCheckBoxTransform.GetComponent<Toggle>();
		sfxEnableCheckBox = sfxEnableCheckBoxTransform.GetComponent<Toggle>();
		vibrationEnableCheckBox = vibrationEnableCheckBoxTransform.GetComponent<Toggle>();
		musicVolumeSlider = musicVolumeSliderTransform.GetComponent<Slider>();
		sfxVolumeSlider = sfxVolumeSliderTransform.GetComponent<Slider>();
	}

	public void OnEnable () {
		musicEnableCheckBox.isOn = GameSettings.getInstance().musicEnable;
		musicVolumeSlider.value = GameSettings.getInstance ().musicVolume;
		sfxEnableCheckBox.isOn = GameSettings.getInstance ().sfxEnable;
		sfxVolumeSlider.value = GameSettings.getInstance ().sfxVolume;
		vibrationEnableCheckBox.isOn = GameSettings.getInstance ().vibrEnable;
		// Volumes are stored as fractions and shown as truncated percents, so 0.755 shows as 75%.
		MusicVolumePercents.text = (int)(100f*GameSettings.getInstance ().musicVolume) + "%";
		SFXVolumePercents.text = (int)(100f*GameSettings.getInstance ().sfxVolume) + "%";
	}

	public void Apply () {
		GameSettings.getInstance ().Save ();
	}

	public void ChangeMusicValue(){
		// The edit takes effect in memory at once; leaving without Apply skips the save, but the
		// shared instance keeps the edited value.
		GameSettings.getInstance ().musicVolume = musicVolumeSlider.value;
		MusicVolumePercents.text = (int)(100f*musicVolumeSlider.value) + "%";
	}
	public void ChangeSFXValue(){
		GameSettings.getInstance ().sfxVolume = sfxVolumeSlider.value;
		SFXVolumePercents.text = (int)(100f*sfxVolumeSlider.value) + "%";
	}
	public void ChangeMusicEnable(){
		GameSettings.getInstance ().musicEnable = musicEnableCheckBox.isOn;
	}
	public void ChangeSFXEnable(){
		GameSettings.getInstance ().sfxEnable = sfxEnableCheckBox.isOn;
	}
	public void ChangeVibratinEnable(){
		GameSettings.getInstance ().vibrEnable = vibrationEnableCheckBox.isOn;
	}
	public void OnButtonOptionsApplyClick(){
		// Saving comes before Pop so the settings are stored before the screen is left.
		Apply ();
		routerAdapter.Pop ();
	}
}
