/*
 * Replaces the marble display under this object with a fresh copy of a prefab, and pushes a marble
 * theme to every MarbleThemePicker in the scene. It also remembers that theme for GetCurrentTheme.
 * On start it applies the theme stored in GameState.
 */
using UnityEngine;

public class MarbleSwitcher : MonoBehaviour 
{
	public GameObject		marbleSwitcherObject;
	private GameObject		currentMarbles;
	
	public GameState.ThemeMarbles		currentTheme;
	
	public void SetMarbleTheme(GameState.ThemeMarbles newTheme)
	{
		// Erase the old marbles.
		if(currentMarbles)
			GameObject.DestroyObject(currentMarbles);
		
		// Create a new marble switcher.
		currentMarbles = Object.Instantiate(marbleSwitcherObject) as GameObject;
		
		// Reparent so it's stationary.
		currentMarbles.transform.parent = gameObject.transform;
		currentMarbles.transform.localPosition = Vector3.zero;
		
		// Find and notify the marble switchers.
		Object[] switchers = Object.FindObjectsOfType(typeof(MarbleThemePicker));
		foreach(Object obj in switchers)
		{
			MarbleThemePicker picker = obj as MarbleThemePicker;
			// Each picker swaps its own texture on its next Update, once its theme has changed.
			picker.theme = newTheme;
		}
		
		currentTheme = newTheme;
	}
	
	public GameState.ThemeMarbles	GetCurrentTheme()
	{
		return currentTheme;
	}
	
	private void Start()
	{
		SetMarbleTheme(GameState.Instance.GetMarbleTheme());
	}
}
