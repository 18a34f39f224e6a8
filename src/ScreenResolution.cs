/*
 * Builds the list of resolutions that ScreenManager accepts and labels its first and last entries
 * and the current window size. Start filters in two passes, counting first to size the array, then
 * copying in the same order. ScrollUpdate turns a 0–1 value into a list index, shows that
 * resolution, and returns the index's own position on the same scale.
 */
using UnityEngine;

public class ScreenResolution : MonoBehaviour {
	public TextMesh currentResolution;
	
	public TextMesh newResolution;
	
	public TextMesh lowResolution;
	public TextMesh highResolution;
	
	private Resolution[] resList = null;
	
	private string GetResText(Resolution res)
	{
		return res.width + "x" + res.height;
	}
	
	// Use this for initialization
	void Start () {
		
		Resolution[] resolutions = Screen.GetResolution;
		
		int legalResolutions = 0;
		foreach (Resolution res in resolutions)
		{
			if (!ScreenManager.IsValidResolution(res))
				continue;
			
			legalResolutions++;
		}
		
		resList = new Resolution[legalResolutions];
		int r = 0;
		foreach (Resolution res in resolutions)
		{
			if (!ScreenManager.IsValidResolution(res))
				continue;
			
			resList[r] = res;
			r++;
		}
		
		lowResolution.text = GetResText (resList[0]);
		highResolution.text = GetResText (resList[resList.Length - 1]);
		
		Resolution oldRes = new Resolution();
		oldRes.width = Screen.width;
		oldRes.height = Screen.height;
		
		currentResolution.text = Localize.GetString("CurrentResolution")
			+ ": " + GetResText(oldRes);
	}
	
	private float ScrollUpdate(float T)
	{
		// Truncates, so with 4 entries T = 0.6 gives index 1 and returns 0.333.
		int index = (int)(T * (resList.Length - 1));
		
		newResolution.text = Localize.GetString("NewResolution") 
			+ ": " + GetResText(resList[index]);
		
		// A single resolution sits at 0.
		return resList.Length > 1 ? index / (float)(resList.Length - 1) : 0f;
	}
	
	public void ApplyScreenResolution()
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
