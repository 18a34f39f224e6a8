/*
 * Classifies the screen into a landscape or portrait style by snapping its aspect ratio to the
 * nearest enabled entry of aspectList. The style is recomputed lazily whenever the screen size
 * differs from the size last seen. A single lazily created instance holds this state, and
 * simulateStyle overrides the detected style. It also sets resolutions, snapping a request to a
 * mode from Screen.resolutions and saving width, height and fullscreen in persistent values that
 * RestoreResolution replays.
 */
using UnityEngine;

public class ScreenManager
{
    public enum DisplayStyle
    {
        Landscape54,
        Landscape43,
        Landscape32,
        Landscape1610,
        Landscape169,
        Portrait54,
        Portrait43,
        Portrait32,
        Portrait1610,
        Portrait169,
        None
    }
    
    /// <summary>
    /// Parallel to aspectEnabled; indexes 0 to 4 select the 54, 43, 32, 1610 and 169 style pairs in
    /// ComputeAspectRatio.
    /// </summary>
    public float[] aspectList = new float[]
    {
        1.25f,
        1.3f,
        1.5f,
        1.6f,
        1.7f,
    };
    
    /// <summary>
    /// With index 0 disabled, the 54 styles are never detected and can only come through
    /// simulateStyle.
    /// </summary>
    public bool[] aspectEnabled = new bool[]
    {
        false,
        true,
        true,
        true,
        true,
    };
    
    // Store Persistent Resolution values
    PersistentInt screenWidth;
    PersistentInt screenHeight;
    PersistentBool screenFullScreen;
    
    /// <summary>
    /// Any value other than None is returned by GetDisplayStyle instead of the detected style.
    /// </summary>
    public DisplayStyle simulateStyle = DisplayStyle.None;
    public DisplayStyle currentDisplay = DisplayStyle.None;
    /// <summary>
    /// After ComputeAspectRatio this is the longer side over the shorter, so at least 1, then
    /// snapped to an aspectList entry.
    /// </summary>
    public float aspect = 1f;
    public float trueAspect = 1f;
    
    /// <summary>
    /// Last seen screen size; starting at 0 makes the first DidScreenChange check true.
    /// </summary>
    public int width = 0;
    public int height = 0;

    // Singleton pattern
    private static ScreenManager s_mgr;
    public static ScreenManager Instance
        {
            get
            {
                if (s_mgr == null)
                    s_mgr = new ScreenManager();
                return s_mgr;
            }
        }
    
    public static float AspectRatio
        {
            get
            {
                return Instance.aspect;
            }
        }
    
    public static bool IsHDDisplay
        {
            get
            {
                return Screen.width >= 1024 || Screen.height >= 1024;
            }
        }
    
    public static DisplayStyle GetDisplayStyle
        {
            get
            {
                if (Instance == null)
                    return DisplayStyle.Landscape43;
                
                // Recomputes only when Screen.width or Screen.height moved since the last
                // computation.
                if (Instance.DidScreenChange)
                    Instance.ComputeAspectRatio();
                
                // Check if we are simulating a particular layout
                if (Instance.simulateStyle != DisplayStyle.None)
                    return Instance.simulateStyle;
                
                // Return the real screen layout
                return Instance.currentDisplay;
            }
        }
    
    public bool IsLandscape
        {
            get
            {
                if (DidScreenChange)
                    ComputeAspectRatio();
                // Square screens count as landscape.
                return trueAspect >= 1.0f;
            }
        }
    
    /// <summary>
    /// Defaults used until values are persisted: 1024 by 768, fullscreen.
    /// </summary>
    public ScreenManager()
    {
        // Store the defaults
        screenWidth = new PersistentInt("width",1024);
        screenHeight = new PersistentInt("height",768);
        screenFullScreen = new PersistentBool("fullscreen",true);
    }
    
    /// <summary>
    /// Called by GetDisplayStyle and IsLandscape whenever the screen size has changed.
    /// </summary>
    public void ComputeAspectRatio()
    {
        int index = 0;
        float bestAspect = float.MaxValue;
        // Stored before IsLandscape is read below, so its DidScreenChange check is false and does
        // not re-enter this method.
        width = Screen.width;
        height = Screen.height;
        
        trueAspect = (float)Screen.width / (float)Screen.height;
        aspect = Mathf.Max(trueAspect, (float)Screen.height / (float)Screen.width);
        
        for (int i=0; i<aspectEnabled.Length; i++)
        {
            if (!aspectEnabled[i])
                continue;
            
            // Example: 1920x1080 gives 1.778; distances to 1.3, 1.5, 1.6 and 1.7 are 0.478, 0.278,
            // 0.178 and 0.078, so index 4 wins and Landscape169 is chosen. 768x1024 gives 1.333
            // and index 1, Portrait43. The strict comparison keeps the earlier index on ties.
            float test = Mathf.Abs(aspect - aspectList[i]);
            if (bestAspect > test)
            {
                index = i;
                bestAspect = test;
            }
        }
        
        switch (index) {
        case 0:
            currentDisplay = IsLandscape ? DisplayStyle.Landscape54 : DisplayStyle.Portrait54; break;
        case 1:
            currentDisplay = IsLandscape ? DisplayStyle.Landscape43 : DisplayStyle.Portrait43; break;
        case 2:
            currentDisplay = IsLandscape ? DisplayStyle.Landscape32 : DisplayStyle.Portrait32; break;
        case 3:
            currentDisplay = IsLandscape ? DisplayStyle.Landscape1610 : DisplayStyle.Portrait1610; break;
        case 4:
            currentDisplay = IsLandscape ? DisplayStyle.Landscape169 : DisplayStyle.Portrait169; break;
        }
        
        // aspect ends as the snapped list value, not the measured ratio.
        aspect = aspectList[index];
        
        Utils.Log("The screen size is now: "+width+"x"+height+"  Aspect: "+trueAspect+" Normalized: "+aspect+" display: "+currentDisplay);
    }
    
    public bool DidScreenChange
        {
            get
            {
                // Check if the current screen size is different from
                // what its supposed to be.
                if (Screen.width != width || Screen.height != height)
                    return true;
                return false;
            }
        }
    
    // FULLSCREEN WINDOWED FUNCTIONS
    
    public static bool IsWindowed
        {
            get { return !Instance.screenFullScreen.Value; }
        }
    
    public static bool IsFullScreen
        {
            get { return Instance.screenFullScreen.Value; }
        }
    
    public static void SetResolution(int w, int h, bool fullscreen)
    {
        // Windowed sizes are capped at the current screen resolution; fullscreen requests are not.
        if (!fullscreen) {
            w = Mathf.Min(w, Screen.currentResolution.width);
            h = Mathf.Min(h, Screen.currentResolution.height);
        }
        
        // Non-positive sizes are ignored entirely, so nothing is applied or saved.
        if (w > 0 && h > 0)
        {
            Resolution res = FindNearestValidResolution(new Resolution(){width=w,height=h});
            w = res.width;
            h = res.height;
            
            Screen.SetResolution(w, h, fullscreen);
            
            Instance.screenWidth.Value = w;
            Instance.screenHeight.Value = h;
            Instance.screenFullScreen.Value = fullscreen;
        }
    }
    
    public static void RestoreResolution() {
        SetResolution(Instance.screenWidth.Value, Instance.screenHeight.Value, Instance.screenFullScreen.Value);
    }
    
    /// <summary>
    /// Modes taller than wide are rejected; square ones pass.
    /// </summary>
    public static bool IsValidResolution(Resolution res) {
        // Screen cant be taller than it is wide.
        if (res.height > res.width)
            return false;
        
        return true;
    }
    
    public static Resolution FindNearestValidResolution(Resolution res) {
        Resolution[] resolutions = Screen.resolutions;
        // Falls back to the first listed mode when nothing else is chosen.
        int bestRes = 0;
        for (int i = 0; i < resolutions.Length; i++) {
            if (!IsValidResolution(resolutions[i])) {
                continue;
            }
            // If a valid listed mode equals the current window size, the request is returned
            // unchanged instead of snapped.
            if (
                (resolutions[i].width == Screen.width)
                 &&
                (resolutions[i].height == Screen.height)
            ) {
                return res;
            }
            // Modes larger than the desktop in both dimensions are skipped.
            if (
                (resolutions[i].width > Screen.currentResolution.width)
                 &&
                (resolutions[i].height > Screen.currentResolution.height)
            ) {
                continue;
            }
            // Among the remaining modes, the last one that fits inside the request in both
            // dimensions wins.
            if (
                (resolutions[i].width <= res.width)
                 &&
                (resolutions[i].height <= res.height)
            ) {
                bestRes = i;
            }
        }
        return resolutions[bestRes];
    }
}
