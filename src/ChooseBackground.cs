/*
 * Spawns one background prefab under the parent, chosen at start from the saved puzzle image index
 * and changeable later through SelectBackground or the override flag.
 */
using UnityEngine;
 
public class ChooseBackground : MonoBehaviour {
	
	public GameObject[] backgroundSelection;
	public GameObject parent;
	public GameObject currentBackground;

	public int backgroundOverride = 0;
	public bool isBackgroundOverride = false;
	
	public void SelectBackground (int index) {
		// The previous background is destroyed first so repeated calls don't stack backgrounds.
		if (currentBackground) {
			DestroyObject(currentBackground);
		}
		if(backgroundSelection != null && backgroundSelection[index] != null) {
			currentBackground = Instantiate (backgroundSelection[index]) as GameObject;
			if (currentBackground) {
				currentBackground.transform.parent = parent.transform;
				currentBackground.transform.localPosition = Vector3.zero;
				currentBackground.transform.localScale = Vector3.one;
			}
		}
	}
	
	void Start () {
		int index = GameDB.Instance.GetPuzzleImageIndex;
		SelectBackground (index);
	}

	void Update () {
		if(isBackgroundOverride == true) {
			SelectBackground(backgroundOverride);
			// Cleared after one use so the override spawns once rather than every frame.
			isBackgroundOverride = false;
		}
	}
}
