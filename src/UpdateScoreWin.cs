/*
 * Calls its FormatString step at start, whenever the language changes, and every frame while the
 * play mode is Race.
 */
using UnityEngine;

public class UpdateScoreWin : MonoBehaviour
{
    public bool best;
    public bool average;
    private Localize.SupportedLanguages currentLanguage;

    // Use this for initialization
    void Start()
    {
        FormatString();
    }

    private void FormatString()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Race mode forces a refresh each frame, whether or not the language changed.
        bool forceUpdate = false;
        if (GameState.Instance.GetPlayMode() == GameState.GamePlayMode.Race)
            forceUpdate = true;
        if (Localize.Instance.CurrentLanguage != currentLanguage || forceUpdate)
        {
            FormatString();
            currentLanguage = Localize.Instance.CurrentLanguage;
        }
    }
}
