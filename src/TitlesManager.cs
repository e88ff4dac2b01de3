using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// Takes care of the intro to each game
/// </summary>
public class TitlesManager : MonoBehaviour
{
	public Light mainLight;
	public GameObject rain;
	public GameObject lightning;
	public GameObject twister;

	public GameObject m_logo;
	public GameObject m_button;
	TweenPosition m_logoTween;
	TweenPosition m_buttonTween;

	public GameObject m_adButt;
	public GameObject m_companyLogo;

	#region Bad & Good weather values
	//Bad weather
	public float badLightIntensity;
	public Color badLightColor;
	public Color badFogColor;
	public float badFogDist;
	public Color badBgColor;
	public Color badAmbientColor;
	public Material badSkybox;

	//Good weather
	public float goodLightIntensity;
	public Color goodLightColor;
	public Color goodFogColor;
	public float goodFogDist;
	public Color goodBgColor;
	public Color goodAmbientColor;
	public Material goodSkybox;

	//Original values
	ILightsUp[] nightLights;
	Quaternion origCameraRotation;
	#endregion

	Vector3 m_logoInitialPosition;
	Vector3 m_buttonInitialPosition;

	bool m_playing = false;
	public bool isPlaying { get { return m_playing; } }

	void Start ()
	{
		NGUITools.SetActive (m_adButt, false);

		//Find the nightLights in the scene (usually streetlights and the title text itself).
		//these are the lights that will be turned on
		Object[] behaviours = Object.FindSceneObjectsOfType (typeof(Behaviour));
		// Keeps every scene Behaviour that implements ILightsUp, such as houses and night lights,
		// so both weather routines can switch them as one set.
		nightLights = behaviours.Where (a => a.GetType ().GetInterfaces ().Any (k => k == typeof(ILightsUp))).Select (a => (ILightsUp)a).ToArray ();

		//Fade the camera in
		iTween.CameraFadeAdd ();

		//Turn off the night lights at the start
		foreach (ILightsUp light in nightLights) {
			light.TurnLightOff (false);
		}

		//Store the 'original' fog, background color, skybox etc, so we can return to these
		goodLightIntensity = mainLight.intensity;
		goodLightColor = mainLight.color;
		goodFogColor = RenderSettings.fogColor;
		goodFogDist = RenderSettings.fogEndDistance;
		goodBgColor = Camera.main.backgroundColor;
		goodAmbientColor = RenderSettings.ambientLight;
		goodSkybox = RenderSettings.skybox;
		origCameraRotation = Camera.main.transform.rotation;

		//At the start of the game, play the proper sequences
		if (GameManager.CurrentGameState == GameManager.GameState.Titles) {
			Init ();
		} 
		//after you die and the Titles level restarts
		else {
			JumpToGame ();
		}
	}

	void Init ()
	{
		m_playing = true;

		rain.SetActive (false);
		GameManager.Singleton.cameraMan.enabled = false;

		// The offscreen start is 600 units above the resting position; Play later tweens the logo
		// and button back up to these points.
		m_logoInitialPosition = m_logo.transform.localPosition + (Vector3.up * 600f);
		m_buttonInitialPosition = m_button.transform.localPosition + (Vector3.up * 600f);

		//logo tween
		m_logoTween = m_logo.AddComponent<TweenPosition> ();
		m_logoTween.from = m_logoInitialPosition;
		m_logoTween.to = m_logo.transform.localPosition;
		m_logoTween.method = UITweener.Method.BounceIn;
		m_logoTween.duration = 0.9f;

		//Reset it to the offscreen position
		m_logo.transform.localPosition = m_logoInitialPosition;
		//Disable the tween for right now
		m_logoTween.enabled = false;

		//and the button tween
		m_buttonTween = m_button.AddComponent<TweenPosition> ();
		m_buttonTween.from = m_buttonInitialPosition;
		m_buttonTween.to = m_button.transform.localPosition;
		m_buttonTween.method = UITweener.Method.BounceIn;
		m_buttonTween.duration = 1.1f;

		//Reset it to the offscreen position
		m_button.transform.localPosition = m_buttonInitialPosition;
		//Disable the tween for right now
		m_buttonTween.enabled = false;

		// Init must run before BadWeatherRoutine, because the routine plays m_logoTween and
		// m_buttonTween, which are created here.
		StartBadWeather ();
	}

	/// <summary>
	/// This sets the end state of BadWeatherRoutine at once, with no tweens and no flicker, for
	/// paths that skip the intro.
	/// </summary>
	void JumpToBadWeather ()
	{
		RenderSettings.fogColor = badFogColor;
		RenderSettings.ambientLight = badAmbientColor;
		RenderSettings.fogEndDistance = badFogDist;
		RenderSettings.skybox = badSkybox;
		Camera.main.backgroundColor = badBgColor;
		mainLight.color = badLightColor;

		lightning.SetActive (true);
		rain.SetActive (true);

		foreach (ILightsUp light in nightLights) {
			light.TurnLightOn (false);
		}
	}

	/// <summary>
	/// Skips the intro and jumps straight into the game
	/// </summary>
	public void JumpToGame ()
	{
		JumpToBadWeather ();

		//Hide the logo and the play button
		m_logo.SetActive (false);
		m_button.SetActive (false);

		StartGame ();
	}

	/// <summary>
	/// Stops any remaining animations, then jumps to title at end of game screen
	/// </summary>
	public void JumpToTitleEnd ()
	{
		// The bad weather coroutine and the iTweens on the camera and on this object are stopped
		// first, so they cannot overwrite the state snapped below.
		StopAllCoroutines ();
		iTween.Stop (Camera.main.gameObject);
		iTween.Stop (this.gameObject);
		GameManager.Singleton.m_audioManager.StopMorningSong ();

		JumpToBadWeather ();

		NGUITools.SetActive (m_companyLogo, false);
		NGUITools.SetActive (m_adButt, true);

		//Make sure these animations have been carried out
		m_logo.transform.localPosition = m_logoTween.to;
		Destroy (m_logoTween);
		m_button.transform.localPosition = m_buttonTween.to;
		Destroy (m_buttonTween);
		Camera.main.transform.rotation = origCameraRotation;

		m_playing = false;
	}

	/// <summary>
	/// Moves the logo and play button off screen, then fades out and starts the game
	/// </summary>
	public void Play ()
	{
		m_logoTween = m_logo.AddComponent<TweenPosition> ();
		m_logoTween.to = m_logoInitialPosition;
		m_logoTween.from = m_logo.transform.localPosition;
		m_logoTween.delay = 0;
		m_logoTween.method = UITweener.Method.BackOut;
		m_logoTween.duration = .5f;
		m_logoTween.Play (true);

		m_buttonTween = m_button.AddComponent<TweenPosition> ();
		m_buttonTween.to = m_buttonInitialPosition;
		m_buttonTween.from = m_button.transform.localPosition;
		m_buttonTween.delay = 0;
		m_buttonTween.method = UITweener.Method.BackOut;
		m_buttonTween.duration = .7f;
		m_buttonTween.Play (true);

		// Play adds a fresh TweenPosition that reverses the intro, from the current spot back to
		// the offscreen point 600 units above.
		m_adButt.GetComponent<HUDAnimateOnEnable> ().Disable ();

		// StartGame runs from the fade's oncomplete, so play begins only once the screen is fully
		// black, 1 second later.
		iTween.CameraFadeTo (iTween.Hash ("amount", 1, "time", 1,
		                                  "oncomplete", "StartGame", "oncompletetarget", this.gameObject,
		                                  "easetype", iTween.EaseType.easeInCubic));
	}
	/// <summary>
	/// Hands control to the camera, starts playing and fades the camera back in
	/// </summary>
	public void StartGame ()
	{
		GameManager.Singleton.cameraMan.enabled = true;
		GameManager.Singleton.StartPlaying ();
		iTween.CameraFadeTo (iTween.Hash ("amount", 0, "time", 1,
		                                  "easetype", iTween.EaseType.easeOutCubic));
		// StartGame also disables this component, so the title Update path does not run during
		// play.
		NGUITools.SetActive (m_logo.transform.parent.gameObject, false);
		enabled = false;
	}

	/// <summary>
	/// Starts the intro sequence that turns the weather bad
	/// </summary>
	public void StartBadWeather ()
	{
		StartCoroutine (BadWeatherRoutine ());
	}

	IEnumerator BadWeatherRoutine ()
	{
		GameManager.Singleton.m_audioManager.PlayMorningSong ();
		// The camera rotates from x = 0 to its scene rotation over 8 seconds, and the wait below
		// matches that time so the logo drops in after the pan.
		iTween.RotateFrom (Camera.main.gameObject, iTween.Hash ("x", 0, "time", 8, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (8f);
		m_buttonTween.Play (true);
		m_logoTween.Play (true);
		GameManager.Singleton.m_audioManager.StopMorningSong ();

		lightning.SetActive (true);
		rain.SetActive (true);
		RenderSettings.skybox = badSkybox;
		// The light, fog and background tweens start 0.8 s after rain, lightning and the skybox
		// change, and the night lights come on 0.4 s after that.
		yield return new WaitForSeconds (0.8f);

		//Tint the scene bad weather and such
		iTween.ColorTo (mainLight.gameObject, badLightColor, .6f);
		// Each ValueTo calls back to an Update* method on this object by name, so those public
		// method names must not change.
		iTween.ValueTo (this.gameObject, iTween.Hash (
			"time", .6f,
										"from", RenderSettings.fogColor,
										"to", badFogColor,
										"onupdate", "UpdateFog"
				));
		iTween.ValueTo (this.gameObject, iTween.Hash (
			"time", .6f,
										"from", RenderSettings.fogEndDistance,
										"to", badFogDist,
										"onupdate", "UpdateFogDist"
				));
		iTween.ValueTo (this.gameObject, iTween.Hash (
			"time", .6f,
										"from", RenderSettings.ambientLight,
										"to", badAmbientColor,
										"onupdate", "UpdateAmbient"
				));
		iTween.ValueTo (this.gameObject, iTween.Hash (
			"time", .6f,
										"from", Camera.main.backgroundColor,
										"to", badBgColor,
										"onupdate", "UpdateBGColor"
				));

		// The twister is optional; when it is set, its particles are restarted along with the
		// object so it shows at full strength.
		if (twister != null) {
			twister.SetActive (true);
			twister.GetComponentInChildren<ParticleSystem> ().Play (true);
		}

		yield return new WaitForSeconds (0.4f);

		foreach (ILightsUp light in nightLights) {
			light.TurnLightOn (true);
		}

		NGUITools.SetActive (m_adButt, true);

		// m_playing is false again only after the full sequence, about 9.2 s after Init.
		m_playing = false;
	}

	public void StartGoodWeather ()
	{
		StartCoroutine (GoodWeatherRoutine ());
	}

	IEnumerator GoodWeatherRoutine ()
	{
		lightning.SetActive (false);
		rain.SetActive (false);

		yield return new WaitForSeconds (.3f);
		iTween.ColorTo (mainLight.gameObject, goodLightColor, .6f);
		iTween.ValueTo (this.gameObject, iTween.Hash (
			"time", .6f,
										"from", RenderSettings.fogColor,
										"to", goodFogColor,
										"onupdate", "UpdateFog"
				));
		iTween.ValueTo (this.gameObject, iTween.Hash (
			"time", .6f,
										"from", RenderSettings.fogEndDistance,
										"to", goodFogDist,
										"onupdate", "UpdateFogDist"
				));
		iTween.ValueTo (this.gameObject, iTween.Hash (
			"time", .6f,
										"from", RenderSettings.ambientLight,
										"to", goodAmbientColor,
										"onupdate", "UpdateAmbient"
				));
		iTween.ValueTo (this.gameObject, iTween.Hash (
			"time", .6f,
										"from", Camera.main.backgroundColor,
										"to", goodBgColor,
										"onupdate", "UpdateBGColor"
				));

		yield return new WaitForSeconds (0.4f);

		foreach (ILightsUp light in nightLights) {
			// Lights destroyed during play, such as houses that smashed, compare equal to null
			// through Unity's Behaviour check and are skipped.
			if (light as Behaviour != null) {
				light.TurnLightOff (true);
			}
		}
	}

	/// <summary>
	/// Called by name from iTween.ValueTo onupdate each frame of the tween.
	/// </summary>
	public void UpdateFog (Color col)
	{
		RenderSettings.fogColor = col;
	}

	public void UpdateFogDist (float d)
	{
		RenderSettings.fogEndDistance = d;
	}

	public void UpdateAmbient (Color col)
	{
		RenderSettings.ambientLight = col;
	}

	public void UpdateBGColor (Color col)
	{
		Camera.main.backgroundColor = col;
	}


}
