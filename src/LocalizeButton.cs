/*
 * Keeps a button's label in the current language. SetTextID stores the text and context IDs, and
 * LateUpdate re-runs UpdateText every frame, which only does work when the language differs from
 * the one last applied. It hands the IDs to a LocalizeText among the children, adding one onto a
 * child TextMesh when there is none.
 */
using UnityEngine;

public class LocalizeButton : MonoBehaviour 
{
	public string				textID;
	public string				contextID;
	private Localize.SupportedLanguages						current;
	public bool					normalizePosition = true;
	
	
	private void 				Start ()
	{
	}
	
	public void					SetTextID(string ID, string cID)
	{
		textID = ID;
		contextID = cID;
		
		// Resetting to Undefined makes the UpdateText below push the new IDs, unless the current
		// language is itself Undefined.
		current = Localize.SupportedLanguages.Undefined;
		UpdateText();
	}
	
	private void				UpdateText()
	{
		if(Localize.Instance.CurrentLanguage != current)
		{
			LocalizeText label = GetComponentInChildren(typeof(LocalizeText)) as LocalizeText;
			if(label == null)
			{
				// No localize, try and inject one.
				TextMesh textMesh = GetComponentInChildren(typeof(TextMesh)) as TextMesh;
				// Without a TextMesh, current stays as it was, so the search repeats on the next
				// frame.
				if(!textMesh)
					return;

				if(normalizePosition)
				{
					textMesh.gameObject.transform.localScale = new Vector3(0.00145f,0.0055f, 1.0f);
					textMesh.gameObject.transform.localPosition = new Vector3(-0.0023f,-0.0028f, -1.0f);
				}
				
				label = textMesh.gameObject.AddComponent(typeof(LocalizeText)) as LocalizeText;					
			}
			
			if(label != null)
			{
				label.SetTextID(textID, contextID);
			}
			else
			{
				TextMesh textMesh = GetComponentInChildren(typeof(TextMesh)) as TextMesh;
				textMesh.text = Localize.GetString(textID);
				if(textMesh.text == string.Empty)
					textMesh.text = textID;
			}
			
			// Recorded only after the text was handed over, so the work is done once per language
			// change.
			current = Localize.Instance.CurrentLanguage;
		}
	}
	
	private void				LateUpdate()
	{
		UpdateText();
	}
}
