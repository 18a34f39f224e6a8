/*
 * Keeps one loader alive across scene loads and spreads prefab creation over frames, with one
 * instantiation per Update. objectList is worked through once for the loader's lifetime. After it,
 * the non-null levelList slots are worked through from levelIndex, which goes back to zero when a
 * level loads. A loader that finds another loader in the scene disables and destroys itself.
 */
using UnityEngine;

public class PrefabLoader : MonoBehaviour 
{
	public GameObject[]					objectList;
	public GameObject[]					levelList;
	
	private int							index = 0;
	private int							levelIndex = 0;
	
	
	private void AddLevelSpecificPrefab(GameObject obj)
	{
		// Stores the prefab in the first empty slot at or after levelIndex and moves levelIndex
		// past it. With no empty slot left, the prefab is not stored.
		while(levelIndex < levelList.Length)
		{
			if(levelList[levelIndex] == null)
			{
				levelList[levelIndex] = obj;
				levelIndex++;
				break;
			}
			levelIndex++;
		}
	}
	
	private void ClearLevelLoadList()
	{
		for(int i = 0; i < levelList.Length; i++)
		{
			levelList[i] = null;
		}
	}
	
	private void Start()
	{
		if(levelList == null)
		{
			// Twenty slots when nothing was assigned.
			levelList = new GameObject[20];
		}
		
		// Find other preload objects
		Object[] preloaders = FindSceneObjectsOfType(typeof(PrefabLoader));
		bool bAnotherLoader = false;
		foreach(Object obj in preloaders)
		{
			PrefabLoader loader = obj as PrefabLoader;
			GameObject go = (loader != null)?(loader.gameObject):(null);
			if(go == null)
				continue;
			
			// The loader's own object doesn't count as another loader.
			if(go == gameObject)
				continue;
			
			bAnotherLoader = true;
		}
		
		
		if(bAnotherLoader)
		{
			// The object goes at the end of the frame; its Update must not run before then.
			enabled = false;
			GameObject.DestroyObject(gameObject);
		}
		else
		{
			GameObject.DontDestroyOnLoad(gameObject);
		}
	}
	
	private void OnLevelWasLoaded(int level)
	{
		levelIndex = 0;
	}
	
	private void Update()
	{
		// index is never reset, so these prefabs are created once, and the level list waits until
		// all of them are done.
		if(index < objectList.Length)
		{			
			Object.Instantiate(objectList[index]);
			index++;
			return;
		}
		
		// Empty slots are skipped within the same frame, but at most one prefab is created per
		// frame.
		while(levelIndex < levelList.Length)
		{
			if(levelList[levelIndex] != null)
			{
				Object.Instantiate(levelList[levelIndex]);
				levelIndex++;
				break;
			}
			else
			{
				levelIndex++;
			}
		}
	}
}
