/*
 * Moves its object to a position chosen per ScreenManager display style. The position is applied
 * at Start and again whenever Update sees the style differ from the one last applied. Under
 * ExecuteInEditMode this also runs in the editor.
 */
using UnityEngine;

[AddComponentMenu("User Interfaces/Auto Position")]
[ExecuteInEditMode()]
public class AutoPosition : MonoBehaviour
{
    /// <summary>
    /// True writes transform.localPosition, relative to the parent, instead of the world position.
    /// </summary>
    public bool localPosition = false;
    
    public Vector3 landscapeHD = Vector3.zero;
    
    public Vector3 landscapeSD = Vector3.zero;
    
    public Vector3 portraitHD = Vector3.zero;
    
    public Vector3 portraitSD = Vector3.zero;
    
    public Vector3 landscape54 = Vector3.zero;
    
    public Vector3 landscape169 = Vector3.zero;

    public Vector3 landscape1610 = Vector3.zero;
    
    public Vector3 portrait54 = Vector3.zero;
    
    public Vector3 portrait169 = Vector3.zero;
    
    public Vector3 portrait1610 = Vector3.zero;
    
    public ScreenManager.DisplayStyle lastStyle = ScreenManager.DisplayStyle.None;
    
    public Vector3 GetPosition()
    {
        switch (ScreenManager.GetDisplayStyle)
        {
        // 4:3 styles map to the HD fields and 3:2 styles to the SD fields.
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
        
        // Reached for DisplayStyle.None, falling back on Utils' HD and orientation checks.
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
    
    public void SetPosition()
    {
        if (localPosition)
            transform.localPosition = GetPosition();
        else
            transform.position = GetPosition();
        // Remembered so Update can skip work until the style changes, such as when the screen
        // turns from landscape to portrait.
        lastStyle = ScreenManager.GetDisplayStyle;
    }
    
    void Start()
    {
        SetPosition();
    }
    
    void Update ()
    {
        // Reading GetDisplayStyle each frame also lets ScreenManager recompute its aspect when the
        // screen size has changed.
        if (lastStyle == ScreenManager.GetDisplayStyle)
            return;
        SetPosition();
    }
}
