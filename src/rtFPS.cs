/*
 * Shows a frames-per-second count in a TextMesh on pre-release builds and hides that text
 * otherwise; Unity calls OnPostRender only on camera objects.
 */
using UnityEngine;

public class rtFPS : MonoBehaviour
{

    public TextMesh text;
    private int frames;
    private float lastTime;

    private void OnPostRender()
    {
        frames++;
        if (ApplicationState.Instance.IsPreRelease)
        {
            if (Time.timeSinceLevelLoad - lastTime > 1.0f)
            {
                if (text)
                    text.text = frames + " fps";
                // Truncated to whole seconds: a report at 2.7 s sets lastTime to 2, so the next
                // report comes once the time passes 3.0 s.
                lastTime = (int)Time.timeSinceLevelLoad;
                frames = 0;
            }
        }
        else
        {
            if (text)
                text.gameObject.active = false;
        }
    }
}
