using UnityEngine;

public class TimedDestroyer : MonoBehaviour {
	
	float startTime = 0.0f;
	
	public float time = 1.0f;
	
	// Use this for initialization
	void Start () {
	
		startTime = Time.timeSinceLevelLoad;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Destroys the object once more than time seconds have passed since Start.
		if (Time.timeSinceLevelLoad - startTime > time)
			DestroyObject(gameObject);
	}
}
