/*
 * Renders the camera only when a redraw is wanted. OnPreCull enables the camera while IsDirty
 * holds, and OnPostRender clears the flag after that render. Setting IsDirty or IsStreamRender
 * re-enables the camera, because a disabled camera gets no OnPreCull to turn itself back on.
 */
using UnityEngine;

public class RenderTargetCamera : MonoBehaviour {
    public bool streamRender = false;
    private bool dirtyRequest = false;
    public bool isDirty = true;
    public float aspectRatio = 1.0f;
    

    public bool IsStreamRender {
        get {
            return streamRender;
        }
        set {
            streamRender = value;
            // As with IsDirty, a disabled camera would not reach OnPreCull to be turned back on.
            if (camera) camera.enabled = true;
        }
    }
        
    public bool IsDirty {
        get {
            return isDirty || dirtyRequest || streamRender;
        }
        set {
            isDirty = value;
            if (camera) camera.enabled = true;
        }
    }

    void OnPreCull() {
        if (camera) camera.enabled = IsDirty;
        dirtyRequest = isDirty;
    }
    
    void OnPostRender() {
        // If isDirty is set after OnPreCull took a false snapshot, the values differ and the flag
        // survives to the next frame.
        if (dirtyRequest == isDirty) {
            isDirty = false;
            dirtyRequest = false;
        }
    }
    // Use this for initialization
    void Start () {
        // A CameraAspect component, when present, sets the aspect instead.
        if (camera && !GetComponent<CameraAspect>()) {
            camera.aspect = aspectRatio;
        }
    }
}
