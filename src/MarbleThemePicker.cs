/*
 * Shows the texture that GameState gives for this object's marble theme. The material is only
 * touched when that texture differs from the one last applied.
 */
using UnityEngine;

public class MarbleThemePicker : MonoBehaviour 
{
	public 	GameState.ThemeMarbles 	theme;
	private Texture					currentTexture;
	
	private void Awake()
	{
		theme = GameState.Instance.GetMarbleTheme();
	}
	
	private void Update()
	{
		if(currentTexture != GameState.Instance.GetThemeMarbleTexture(theme))
		{
			currentTexture = GameState.Instance.GetThemeMarbleTexture(theme);
			renderer.material.mainTexture = currentTexture;
		}
	}
}
