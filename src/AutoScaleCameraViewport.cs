/*
 * Sets the camera on the same GameObject to a viewport rectangle chosen per ScreenManager display
 * style, at Start and whenever Update sees the style change; it also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode()]
[AddComponentMenu("User Interfaces/Auto Scale Camera Viewport")]
public class AutoScaleCameraViewport : MonoBehaviour
{
    /// <summary>
    /// Rects are in normalized viewport units; the defaults (0, 0, 1, 1) cover the whole screen.
    /// </summary>
    public Rect landscapeHD = new Rect(0, 0, 1, 1);
    public Rect landscapeSD = new Rect(0, 0, 1, 1);
    public Rect portraitHD = new Rect(0, 0, 1, 1);
    public Rect portraitSD = new Rect(0, 0, 1, 1);
    
    public Rect landscape54 = new Rect(0, 0, 1, 1);
    public Rect portrait54 = new Rect(0, 0, 1, 1);
    public Rect landscape169 = new Rect(0, 0, 1, 1);
    public Rect portrait169 = new Rect(0, 0, 1, 1);
    public Rect landscape1610 = new Rect(0, 0, 1, 1);
    public Rect portrait1610 = new Rect(0, 0, 1, 1);
    
    public ScreenManager.DisplayStyle lastStyle = ScreenManager.DisplayStyle.None;
    
    public Rect GetViewport()
    {
        switch (ScreenManager.GetDisplayStyle)
        {
        // As in AutoPosition, 4:3 styles use the HD rects and 3:2 styles the SD rects.
        case ScreenManager.DisplayStyle.Landscape43:
            return landscapeHD;
        case ScreenManager.DisplayStyle.Portrait43:
            return portraitHD;
        case ScreenManager.DisplayStyle.Landscape32:
            return landscapeSD;
        case ScreenManager.DisplayStyle.Portrait32:
            return portraitSD;
            
        case ScreenManager.DisplayStyle.Landscape54:
            return landscape54;
        case ScreenManager.DisplayStyle.Portrait54:
            return portrait54;
        case ScreenManager.DisplayStyle.Landscape169:
            return landscape169;
        case ScreenManager.DisplayStyle.Portrait169:
            return portrait169;
            
        case ScreenManager.DisplayStyle.Landscape1610:
            return landscape1610;
        case ScreenManager.DisplayStyle.Portrait1610:
            return portrait1610;
        
        // Covers DisplayStyle.None by falling back on Utils' HD and orientation checks.
        default:
            if (Utils.IsHDDisplay)
            {
                if (Utils.IsLandscape)
                    return landscapeHD;
                else
                    return portraitHD;
            }
            else
            {
                if (Utils.IsLandscape)
                    return landscapeSD;
                else
                    return portraitSD;
            }
        }
    }
    
    public void SetViewport()
    {
        // Needs a Camera component on this GameObject, reached through the camera property.
        camera.rect = GetViewport();
        // Stored so Update reapplies only after the style differs, which happens when
        // ScreenManager detects a new screen size.
        lastStyle = ScreenManager.GetDisplayStyle;
    }
    
    void Start()
    {
        SetViewport();
    }
    
    void Update()
    {
        if (lastStyle == ScreenManager.GetDisplayStyle)
            return;
        SetViewport();
    }
}
