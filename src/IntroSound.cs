using UnityEngine;

/// <summary>
/// Keeps the intro sound playing across scene loads and fades it out once play leaves the splash
/// and menu scenes.
/// </summary>
public class IntroSound : MonoBehaviour {
	public AudioSource source;

	// Use this for initialization
	void Start () {
		// Without this the sound would stop as soon as the first scene unloads.
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {
		// Ends the object once the clip has finished or the fade has reached silence, so it
		// doesn't linger in later scenes.
		if (source.isPlaying == false || source.volume <= 0) {
			DestroyObject(gameObject);
			return;
		}
		
		// The sound keeps full volume in the second splash and main menu, compared in lower case
		// so scene name casing doesn't matter.
		if (Application.loadedLevelName.ToLower() != "secondsplash" &&
			Application.loadedLevelName.ToLower() != "mainmenu") {
			// Subtracting deltaTime fades from volume 1 to silence in about one second.
			source.volume -= Time.deltaTime;	
		}
	}
}
