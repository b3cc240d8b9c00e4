/*
 * Mutes or unmutes the mixer's Music parameter and swaps the button sprite to match, saving the
 * choice in PlayerPrefs under Sound as 1 for off and 2 for on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour {
	public Sprite SoundOn;
    public Sprite SoundOff;

    public Button Sound;

    public AudioMixer audio;

	private bool isSoundOn =true;

	void Awake (){
        Time.timeScale = 1;
		// If Sound was never saved, GetInt returns 0 and neither branch runs, so the mixer and
		// sprite keep their defaults and isSoundOn stays true.
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
            // -80 dB is the mixer's silence level, and 0 dB is unchanged volume.
            audio.SetFloat("Music", -80);
            Sound.image.sprite = SoundOff;
			isSoundOn = false;
		}
		else if(PlayerPrefs.GetInt("Sound") == 2)
		{
            audio.SetFloat("Music", 0);

            Sound.image.sprite = SoundOn;
			isSoundOn =true;
		}
	}

    public void musicOnff()
	{
        if (isSoundOn == true)
        {
            audio.SetFloat("Music",-80);
            Sound.image.sprite = SoundOff;
            isSoundOn = false;
			PlayerPrefs.SetInt ("Sound", 1);
		}
		else
		{
            audio.SetFloat("Music", 0);
            Sound.image.sprite = SoundOn;
            isSoundOn =true;
			PlayerPrefs.SetInt ("Sound", 2);
		}
	}


    // Use this for initialization
    void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
