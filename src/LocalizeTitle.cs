/*
 * Puts the title picture for the current language on this object's material, checked every frame.
 * English uses an assigned texture. Each other language fetches a PNG from the branding folder
 * through LoadTitle, and stores the result in that language's field so it is fetched only once. A
 * single WWW request is kept in a field and polled on each call until it is done. Whenever the
 * chosen texture is still null, the English texture is shown instead.
 */
using UnityEngine;

public class LocalizeTitle : MonoBehaviour 
{
	public Texture		englishTitle;
	public Texture		frenchTitle;
	public Texture		spanishTitle;
	public Texture		germanTitle;
	public Texture		portugueseTitle;
	public Texture		japaneseTitle;
	public Texture		chineseTitle;
	public Texture		italianTitle;
	public Texture		swedishTitle;
	public Texture		dutchTitle;
	
	WWW www;	// the title being loaded, kept from frame to frame until it is done
	
	/// <summary>
	/// Loads a title image from the branding folder the first time a language needs it. Until the
	/// request is done the field stays empty, so the English title is shown meanwhile.
	/// </summary>
	public void LoadTitle(string name, ref Texture tex)
	{
		if(tex != null)
		{
			return;
		}
		
		string url = "file://" + GameState.BrandingPath() + "/Branding/" + name + ".png";
		// Reusing the request while the URL matches lets one load run across frames. Switching
		// language mid-load replaces it with a request for the other file.
		if(www == null || www.url != url)
			www = new WWW(url);
		// An error is only logged; the request is still polled, and its texture is taken once
		// isDone is true.
		if( www.error != null) { Debug.Log("Error loading: " + www.error); }
		if( www.isDone) 
		{
			Debug.Log("The file is done loading");
		}
		else
		{
			Debug.Log("The file is not done loading");
		}
		
		if(www.isDone)
		{
			// The ref write fills the caller's per-language field, so the null check at the top
			// ends every later call for that language.
			tex =  www.texture;
			www.Dispose();
			www = null;
		}
	}
	
	void Update ()
	{
		// Every non-English case loads on first use and then assigns its field as it stands, which
		// is null while the load is still running.
		switch (Localize.Instance.CurrentLanguage)
		{
			case Localize.SupportedLanguages.English:
				renderer.material.mainTexture = englishTitle;
			break;
			
			case Localize.SupportedLanguages.French:
				LoadTitle("Title_FR", ref frenchTitle);
				
				renderer.material.mainTexture = frenchTitle;
			break;
			
			case Localize.SupportedLanguages.Spanish:
				LoadTitle("Title_ES", ref spanishTitle);
				renderer.material.mainTexture = spanishTitle;
			break;
			
			case Localize.SupportedLanguages.German:
				LoadTitle("Title_DE", ref germanTitle);
				renderer.material.mainTexture = germanTitle;
			break;
			
			case Localize.SupportedLanguages.Italian:
				LoadTitle("Title_IT", ref italianTitle);
				renderer.material.mainTexture = italianTitle;
			break;
			
			case Localize.SupportedLanguages.Portuguese:
				LoadTitle("Title_PT", ref portugueseTitle);
				
				renderer.material.mainTexture = portugueseTitle;
			break;	
			
			case Localize.SupportedLanguages.Swedish:
				LoadTitle("Title_SV", ref swedishTitle);
				renderer.material.mainTexture = swedishTitle;
			break;
			
			case Localize.SupportedLanguages.Dutch:
				LoadTitle("Title_NL", ref dutchTitle);
				renderer.material.mainTexture = dutchTitle;
			break;	
			
			case Localize.SupportedLanguages.Chinese:
				LoadTitle("Title_ZH", ref chineseTitle);
				
				renderer.material.mainTexture = chineseTitle;
			break;	
			
			case Localize.SupportedLanguages.Japanese:
				LoadTitle("Title_JA", ref japaneseTitle);
				renderer.material.mainTexture = japaneseTitle;
			break;	
		}
		
		// Default to this.
		if(renderer.material.mainTexture == null)
		{
			renderer.material.mainTexture = englishTitle;
		}
	}
}
