/*
 * Scales its object by a per-display-style factor on top of a baseline scale and an extra uniform
 * multiplier, reapplying when the style changes or UniformScalar is set.
 */
using UnityEngine;

[AddComponentMenu("User Interfaces/Auto Scale")]
[ExecuteInEditMode()]
public class AutoScalar : MonoBehaviour
{
    /// <summary>
    /// Scale the factors multiply; captured from localScale at Start if left at zero.
    /// </summary>
    public Vector3 baselineScale;
    public Vector3 landscapeHD = Vector3.one;
    public Vector3 landscapeSD = Vector3.one;
    public Vector3 portraitHD = Vector3.one;
    public Vector3 portraitSD = Vector3.one;
    
    public Vector3 landscape54 = Vector3.one;
    public Vector3 portrait54 = Vector3.one;
    public Vector3 landscape169 = Vector3.one;
    public Vector3 portrait169 = Vector3.one;
    public Vector3 landscape1610 = Vector3.one;
    public Vector3 portrait1610 = Vector3.one;
    
    /// <summary>
    /// Extra multiplier on all three axes, starting at 1.
    /// </summary>
    private float uniformScalar = 1f;
    
    public ScreenManager.DisplayStyle lastStyle = ScreenManager.DisplayStyle.None;
    
    public void SetScale()
    {
        Vector3 targetScale = baselineScale;
        Vector3 screenScale = Vector3.one;
        // DisplayStyle.None has no case, so the factor stays one and only the baseline and uniform
        // multiplier apply.
        switch (ScreenManager.GetDisplayStyle)
        {
        case ScreenManager.DisplayStyle.Landscape43:
            screenScale = landscapeHD; break;
        case ScreenManager.DisplayStyle.Portrait43:
            screenScale = portraitHD; break;
        case ScreenManager.DisplayStyle.Landscape32:
            screenScale = landscapeSD; break;
        case ScreenManager.DisplayStyle.Portrait32:
            screenScale = portraitSD; break;
        
        case ScreenManager.DisplayStyle.Landscape54:
            screenScale = landscape54; break;
        case ScreenManager.DisplayStyle.Portrait54:
            screenScale = portrait54; break;
        case ScreenManager.DisplayStyle.Landscape169:
            screenScale = landscape169; break;
        case ScreenManager.DisplayStyle.Portrait169:
            screenScale = portrait169; break;
        
        case ScreenManager.DisplayStyle.Landscape1610:
            screenScale = landscape1610; break;
        case ScreenManager.DisplayStyle.Portrait1610:
            screenScale = portrait1610; break;
        }
        // Component-wise: baseline (2, 2, 1), factor (0.8, 0.8, 1) and UniformScalar 1.5 give
        // (2.4, 2.4, 1.5).
        targetScale.x *= screenScale.x*uniformScalar;
        targetScale.y *= screenScale.y*uniformScalar;
        targetScale.z *= screenScale.z*uniformScalar;
        gameObject.transform.localScale = targetScale;
        lastStyle = ScreenManager.GetDisplayStyle;
    }
    
    public float UniformScalar
    {
        get { return uniformScalar; }
        // Setting it reapplies the scale right away instead of waiting for a style change.
        set { uniformScalar = value; SetScale(); }
    }
    
    public void SetBaseline()
    {
        // Only captured when zero, so a later call never feeds the already scaled localScale back
        // in as the baseline.
        if (baselineScale == Vector3.zero)
            baselineScale = transform.localScale;
        SetScale();
    }
    
    void Start()
    {
        SetBaseline();
    }
    
    void Update()
    {
        if (lastStyle == ScreenManager.GetDisplayStyle)
            return;
        SetScale();
    }
}
