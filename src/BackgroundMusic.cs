/*
 * Keeps one music player alive across scene loads and cycles through a clip array, moving on when
 * the time elapsed exceeds the current clip's length. The first instance to wake survives, and
 * later instances destroy their own object. A static reference to its audio source lets the static
 * toggle and volume methods set or fade the volume. The on/off choice is stored in player
 * preferences.
 */
using System;
using UnityEngine;

public class BackgroundMusic: MonoBehaviour
{
	AudioSource source;
	static bool created = false;
    public const float MUSIC_VOLUME = 0.65f;
	
	public static AudioSource backgroundMusicSource = null;
	
	public AudioClip[] clips;
	int mCurrentClipIndex;
    float timer;

    public static bool sound;

	// Use this for initialization
	void Awake ()
	{
		// A copy that wakes in a newly loaded scene removes itself, so only the first player keeps
		// playing.
		if(created)
		{
			Destroy(this.gameObject);
			return;
		}
		
		DontDestroyOnLoad(this.gameObject);
		
		created = true;
		
		//get a reference to the audio source
		source = this.GetComponent<AudioSource>();

        backgroundMusicSource = source;

        SetVolume(true);
	}
	
	void Start()
	{
		//Get a random place to start
		if(UnityEngine.Random.value > 0.5f)
			mCurrentClipIndex++;
		
		PlayNextSong();
	}
	
	void Update()
	{
		if(timer > clips[mCurrentClipIndex].length)
			PlayNextSong();

        timer += Time.deltaTime;
    }

    public static void ToggleSound()
    {
        sound = !sound;
        PlayerPrefs.SetInt("music", sound ? 1 : 0);
        SetVolume();
    }

    public static void SetVolume(bool immediately = false)
    {
        // A missing preference counts as 1, so music is on until ToggleSound stores a 0.
        sound = PlayerPrefs.GetInt("music", 1) == 1;

        if(sound)
        {
            if(immediately)
            {
                backgroundMusicSource.volume = MUSIC_VOLUME;
            }
            else
            {
                Go.to(backgroundMusicSource, 0.5f, new TweenConfig().floatProp("volume", MUSIC_VOLUME, false));
            }
        }
        else
        {
            if (immediately)
            {
                backgroundMusicSource.volume = 0.0f;
            }
            else
            {
                Go.to(backgroundMusicSource, 0.5f, new TweenConfig().floatProp("volume", 0f, false));
            }
        }
    }
	
	void PlayNextSong()
	{
		UnityEngine.Debug.Log("Starting next song");
		
		mCurrentClipIndex++;
		if(mCurrentClipIndex >= clips.Length)
			mCurrentClipIndex = 0;
		
		source.clip = clips[mCurrentClipIndex];
        source.Play();
        timer = 0;
	}
}
