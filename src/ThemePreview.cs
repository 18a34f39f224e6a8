using UnityEngine;

public class ThemePreview : MonoBehaviour {
	
	public bool backgrounds = true;
	
	// Use this for initialization
	void Start () {
		
		// Shows the current background theme on start. SetThemeTexture swaps in another texture
		// for previewing.
		gameObject.renderer.material.mainTexture = GameState.Instance.GetThemeBackgroundTexture(GameState.Instance.GetBackgroundTheme());
	}
	
	public void SetThemeTexture(Texture tex)
	{
		gameObject.renderer.material.mainTexture = tex;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
