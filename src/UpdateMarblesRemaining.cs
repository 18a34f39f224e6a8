/*
 * Shows "Remaining: N" in the object's TextMesh, where N is the active ball count, and rebuilds
 * the text at start and whenever the language changes.
 */
using UnityEngine;

public class UpdateMarblesRemaining : MonoBehaviour
{
    private Localize.SupportedLanguages currentLanguage;

    // Use this for initialization
    void Start()
    {
        FormatString();
    }

    private void FormatString()
    {
        TextMesh tm = GetComponent(typeof(TextMesh)) as TextMesh;

        tm.text = Localize.GetString("Remaining");
        int numRemaining = BallRenderer.Instance.GetNumActiveBalls();
        tm.text = tm.text + ": " + numRemaining.ToString();
    }

	// Update is called once per frame
	void Update ()
	{
	    // The ball count is read only at those moments, so it does not follow balls lost later
	    // unless the language also changes.
	    if (Localize.Instance.CurrentLanguage != currentLanguage)
	    {
            FormatString();
            currentLanguage = Localize.Instance.CurrentLanguage;
	    }
	}
}
