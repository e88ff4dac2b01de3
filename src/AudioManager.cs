/*
 * Owns four AudioSources, one per clip, which Start adds to this object and which are then played
 * on request. The mute flag is stored in PlayerPrefs under "mute", so it survives restarts, and
 * Start applies it again to the global listener volume. Update holds back the payoff clip until
 * neither the score audio nor the payoff audio is playing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	public AudioClip score;
	public AudioClip siren, payoff, morning;
	
	private AudioSource audioScore, audioSiren, audioPayoff, audioMorning;
	bool shouldPlayPayoff;
	public static bool isMuted
	{ 
		get {
			// A missing key counts as unmuted; only a stored 1 mutes.
			return PlayerPrefs.HasKey("mute") ? PlayerPrefs.GetInt("mute") == 1 : false;
		}
	}

	public float volume
	{
		get {
			return isMuted ? 0 : 1;
		}
	}
	
	// Use this for initialization
	void Start () {
		
		audioScore	= gameObject.AddComponent<AudioSource>();
		audioSiren	= gameObject.AddComponent<AudioSource>();
		audioPayoff	= gameObject.AddComponent<AudioSource>();
		audioMorning = gameObject.AddComponent<AudioSource>();
		
		audioScore.clip = score;
		audioSiren.clip = siren;
		audioPayoff.clip = payoff;
		audioMorning.clip = morning;
	
		AudioListener.volume = isMuted ? 0 : 1;
	}
	
	void Update()
	{
		if (shouldPlayPayoff && !audioScore.isPlaying && !audioPayoff.isPlaying)
		{
			shouldPlayPayoff = false;
			audioPayoff.Play();
		}
	}
	
	public static void Mute(bool state)
	{
		AudioListener.volume = state ? 0 : 1;
		NGUITools.soundVolume = state ? 0 : 1;

		PlayerPrefs.SetInt("mute", state ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void PlayMorningSong()
	{
		audioMorning.Play();
	}

	public void StopMorningSong()
	{
		audioMorning.Stop();
	}
	
	public void PlaySiren()
	{
		audioSiren.Play();
	}
	
	public void PlayChing(float volume = 1f)
	{
		// This is set again on each call, so a mute toggled mid-game silences later pings.
		audioScore.mute = isMuted;
		audioScore.PlayOneShot(score, volume);
	}
}
