/*
 * Keeps background music in step with GameSettings every frame. Volume is volumeFactor times the
 * music volume setting, and playback starts or stops as the music toggle changes.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicScript : MonoBehaviour
{
	private AudioSource audioSource;
	public float volumeFactor = 0.5f;

	void Start ()
	{
		// RequireComponent guarantees at least one AudioSource; the first one is used.
		audioSource = GetComponents<AudioSource>()[0];
		playMusic();
	}

	void Update ()
	{
		playMusic ();
	}

	private void playMusic(){
		audioSource.volume = volumeFactor * GameSettings.getInstance().musicVolume;
		if (GameSettings.getInstance().musicEnable){
			if (!audioSource.isPlaying){
				audioSource.Play();
			}
		} else{
			if (audioSource.isPlaying) {
				audioSource.Stop();
			}
		}
	}
}
