/*
 * Saves the toggle's on/off state to PlayerPrefs as 1 for on and 2 for off, under "music" or
 * "sound", and starts or stops the assigned AudioSource for music.
 */
using UnityEngine;

using UnityEngine.UI;

public class SoundController : MonoBehaviour
{
	public AudioSource audio;
	public Toggle toggle;

	public void muteAudio()
	{
		if(toggle.isOn == true)
		{
			if (PlayerPrefs.HasKey ("music")) {
				PlayerPrefs.DeleteKey ("music");
			}
			PlayerPrefs.SetInt("music",1);
			audio.Play();

		}
		else
		{
			if (PlayerPrefs.HasKey ("music")) {
				PlayerPrefs.DeleteKey ("music");
			}
			PlayerPrefs.SetInt("music",2);
			audio.Stop();
		}
	}

	public void muteSound()
	{
		if(toggle.isOn == true)
		{
			if (PlayerPrefs.HasKey ("sound")) {
				PlayerPrefs.DeleteKey ("sound");
			}
			// Only the preference is stored for sound; unlike muteAudio, no audio is played or
			// stopped here.
			PlayerPrefs.SetInt("sound",1);
		}
		else
		{
			if (PlayerPrefs.HasKey ("sound")) {
				PlayerPrefs.DeleteKey ("sound");
			}
			PlayerPrefs.SetInt("sound",2);
		}
	}
}
