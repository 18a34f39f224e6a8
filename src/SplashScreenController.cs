using System;
using UnityEngine;

/// <summary>
/// Shows external branding files first, then built-in resources, each for timeToShow seconds, while
/// instantiating prefabs one per frame; LoadMainMenu runs once all are done.
/// </summary>
public class SplashScreenController : MonoBehaviour
{
	public GameObject[] prefabList;
	public GameObject prefabOwner;
	public float timeToShow = 3.0f;
	public ProgressBarMesh progressBar;
	
	private string brandingPath;
	private string[] filenameList;
	private string[] resourceList;	
	
	private int currentFilename = 0;
	private int currentResource = 0;
	private int currentPrefab = 0;
	private WWW www;	
	private bool canLoadPrefabs = false;	
	
	private Timers.Elapsed elapsedTime = new Timers.Elapsed();
	public bool IsSplashDone
	{
		get 
		{ 
			Utils.Assert(filenameList != null, "Filename list is null");
			Utils.Assert(resourceList != null, "Resource list is null");
			// Check to see if the file and resources lists are still null.
			if (filenameList == null && resourceList == null)
			{
				// This should not be, since we should have the filenames and resources data.
				// Hopefully something will trip this up
				return false;				
			}
			// Filenames is used first.  If we get through all 4 permutations (png, jpg for both cases,
			if (currentFilename >= filenameList.Length && 
			    // Then just use the resources.
			    currentResource >= resourceList.Length)
			{
				// Splash images being exhausted is not enough; all prefabs must also be
				// instantiated.
				if (prefabList != null && currentPrefab < prefabList.Length)
				{
					return false;
				}
				return true;
			}
			return false;
		}
	}
	
	public virtual void LoadMainMenu()
	{
		Debug.LogError("You forgot to overload LoadMainMenu");
	}
	
	// We will want to keep this in a prefab, so that it does not move around.  
	// That will keep us from running from different scenes (we just assume that we are loaded from a different
	// scene before starting up.
	private void Start()
	{
		Utils.Log("SplashController: Start() called");
		// Resolve the resolution		
		if (!Utils.IsMobileDevice)
		{
			ScreenManager.RestoreResolution();
		}
		
		// Get the path 
		brandingPath = Application.dataPath.ToLower();
		Utils.Log("Branding path is: " + brandingPath);
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			// Strips the last path segment on Windows and everything from "contents" on macOS to
			// reach the folder holding Branding.
			brandingPath = brandingPath.Substring(0, brandingPath.LastIndexOf("/"));
		}
		if (Application.platform == RuntimePlatform.OSXPlayer)
		{
			brandingPath = brandingPath.Substring(0, brandingPath.LastIndexOf("contents"));
		}
		Utils.Log("Branding path is now: " + brandingPath);
		
		// Create file list
		const int numFiles = 10;
		// Four file candidates per index: png, jpg, and language-specific png and jpg.
		filenameList = new string[4 * numFiles];
		resourceList = new string[2 * numFiles];
		int index = 0;
		for (int i = 0; i < numFiles; ++i)
		{
			filenameList[index++] = "file://" + brandingPath + "/Branding/Splash" + i + ".png";
			filenameList[index++] = "file://" + brandingPath + "/Branding/Splash" + i + ".jpg";
			filenameList[index++] = "file://" + brandingPath + "/Branding/Splash_" + Localize.Instance.LanguageToLanguageCode(Localize.Instance.CurrentLanguage) + i + ".png";
			filenameList[index++] = "file://" + brandingPath + "/Branding/Splash_" + Localize.Instance.LanguageToLanguageCode(Localize.Instance.CurrentLanguage) + i + ".jpg";
			
		}
		
		index = 0;
		for (int i = 0; i < numFiles; ++i)
		{
			resourceList[index++] = "Splash" + i;
			resourceList[index++] = "Splash_" + Localize.Instance.LanguageToLanguageCode(Localize.Instance.CurrentLanguage) + i;
		}
		
		// Skip on mobile platform
		if (Utils.IsMobileDevice || Utils.IsWebDevice)
			currentFilename = filenameList.Length;
		elapsedTime.StartTimer();
	}
	
	// Returns true when the next splash has been loaded and assigned
	private bool SelectNextSplash()
	{
		if (IsSplashDone)
			return true;
		
		if (www != null)
			www.Dispose();
		www = null;
		if (currentFilename < filenameList.Length)
		{
			// Starts a load and returns; Update shows it when done or moves on when it fails.
			www = new WWW(filenameList[currentFilename++]);
			return false;
		}
		// No filename, then use the resource
		do 
		{
			
			if (currentResource >= resourceList.Length)
				return false;
			
			Texture texture = Resources.Load (resourceList[currentResource++]) as Texture;
			
			if (texture != null)
			{
				gameObject.renderer.material.mainTexture = texture;				
				canLoadPrefabs = true;
				elapsedTime.StartTimer();
				return false; //Set the next time
			}
		} while (currentResource < resourceList.Length);
		
		
		
		// All out
		return true;
	}
	
	// Update is called once per frame
	private void Update()
	{
		if (IsSplashDone)
		{
			Utils.Log ("Load main menu");
			LoadMainMenu();
			return;
		}
		
		if (www != null)
		{
			// A failed load is skipped immediately, without waiting timeToShow.
			if (www.error != null)
			{
				if (SelectNextSplash())
				{
					return;
				}
			}
			else if (www.isDone)
			{
				gameObject.renderer.material.mainTexture = www.texture;
				www.Dispose();
				www = null;
				
				canLoadPrefabs = true;
				elapsedTime.StartTimer();
			}
		}
		
		if (www == null) // Only check whether the file is loaded
		{
			if (elapsedTime.ElapsedTime >= timeToShow)
			{
				if (SelectNextSplash())
				{
					return;
				}
			}
		}
		
		// Prefabs begin once the first splash appears, or once every source is exhausted with none
		// shown.
		canLoadPrefabs |= currentFilename >= filenameList.Length && currentResource >= resourceList.Length;
		// Instantiate prefabs
		if (canLoadPrefabs && prefabList != null &&
			currentPrefab < prefabList.Length)
		{
			if (prefabList[currentPrefab] != null)
			{
				if (prefabOwner != null)
				{
					Utils.InstantiateAsChild(prefabList[currentPrefab], Vector3.zero, prefabOwner);
				}
				else
				{
					Instantiate (prefabList[currentPrefab]);
				}
			}
			
			if (progressBar != null)
			{
				// Progress is set before incrementing, so it reaches (n-1)/n, not 1.
				progressBar.Progress = (float)currentPrefab / (float)prefabList.Length;
			}
			
			currentPrefab++;
		}
	}	
}
