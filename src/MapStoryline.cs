/*
 * Spawns a one-time story prefab, chosen by GameDB's pending story element, as a child at z -50,
 * then clears the element so it shows only once.
 */
using UnityEngine;

public class MapStoryline : MonoBehaviour{
	public GameObject monkeyKingPrefab = null;
	public GameObject dragonPresentPrefab = null;
	public GameObject pigletPrefab = null;
	public GameObject sandyPrefab = null;
	public GameObject canoePrefab = null;

	public void ShowStoryElement() {
		Vector3 pos = Vector3.zero;
		pos.z = -50f;
		// The match ignores case; unknown values spawn nothing but are still cleared.
		switch(GameDB.Instance.StoryElement.ToLower()) {
			case "monkey":
				Utils.InstantiateAsChild(monkeyKingPrefab, pos, this.gameObject);
				break;
			case "piglet":
				Utils.InstantiateAsChild(pigletPrefab, pos, this.gameObject);
				break;
			case "sandy":
				Utils.InstantiateAsChild(sandyPrefab, pos, this.gameObject);
				break;
			case "dragon":
				Utils.InstantiateAsChild(dragonPresentPrefab, pos, this.gameObject);
				break;
			case "canoe":
				Utils.InstantiateAsChild(canoePrefab, pos, this.gameObject);
				break;
		}
		GameDB.Instance.StoryElement = string.Empty;
	}
}
