/*
 * Routes mouse input to GuiObject components every frame. MouseOverObject casts a ray along +z
 * from the mouse's world position, keeps the nearest hit on a layer this camera renders, lets its
 * GuiObject adjust the hit and stores it in the shared hit field. Update then passes that field to
 * the enter and move calls. Update also applies the modal rule and turns button state into enter,
 * move, press, release and leave calls, carrying the last object and the held flag across frames.
 */
using UnityEngine;

[AddComponentMenu("User Interfaces/GUI Manager")]
public class GuiManager : MonoBehaviour {
    public static GuiManager s_mgr = null;
    public bool guiEnabled = true;
    /// <summary>
    /// Layer index (0-31), not a bit value; SetupGuiGameObject assigns it directly as obj.layer.
    /// </summary>
    public int guiLayer = 8;
    public float uiDepth = -0.1f;
    
    public GuiObject lastGuiObject = null;
    public GuiObject focusGuiObject = null;
    public bool buttonPressed = false;
    public GameObject modalOwner = null; // a game object specifying what object is currently the only object able to receive to input events.

    public static GuiManager Instance {
        get {
            return s_mgr;
        }
    }
    
    public int GUILayer {
        get {
            return guiLayer;
        }
    }
    
    public float UIDepth {
        get {
            return uiDepth;
        }
    }
    
    public Vector3 MouseWorldPos {
        get {
            Vector3 mousePos = Input.mousePosition;
            // ScreenToWorldPoint takes z as the distance from the camera, so a manager at z = -10
            // projects onto the plane ten units ahead.
            mousePos.z = Mathf.Abs(transform.position.z);
            Vector3 pos = camera.ScreenToWorldPoint(mousePos);
            pos.z = 0;
            
            if (focusGuiObject != null && focusGuiObject.gameObject.collider) {
                Vector3 c = focusGuiObject.gameObject.collider.bounds.center;
                Vector3 e = focusGuiObject.gameObject.collider.bounds.extents;
                // With a focus object the point is clamped to 98% of its collider extents, so
                // center x 0 and extent 1 give [-0.98, 0.98]. This keeps the ray inside that
                // collider, which Update asserts is the hovered object.
                e.x *= 0.98f;
                e.y *= 0.98f;
                pos.x = Mathf.Clamp(pos.x, c.x-e.x, c.x+e.x);
                pos.y = Mathf.Clamp(pos.y, c.y-e.y, c.y+e.y);
            }
            return pos;
        }
    }
    
    public GameObject MouseOverObject {
        get {
            Vector3 pos = MouseWorldPos;
            pos.z = transform.position.z;
            
            // We want to use the underlying camera, since this gui manager may have higher priority.
            // This way MouseOverObject can be querried by other scripts.
            
            Ray ray = new Ray(pos, Vector3.forward);
            RaycastHit[] hits = Physics.RaycastAll(ray);
            
            bool hitLayer = false;
            float lastDist = float.MaxValue;            
            foreach (RaycastHit temphit in hits) {
                // RaycastAll gives hits in no set order, so the nearest is kept by distance,
                // skipping any hit whose layer bit is not in this camera's culling mask.
                if (temphit.distance >= lastDist) continue;
                    
                // gui managers should only run on the mouse over events that are supposed to be .
                int layermask = 1 << temphit.collider.gameObject.layer;
                if ((layermask & camera.cullingMask) != layermask) continue;

                lastDist = temphit.distance;
                // The chosen hit goes into the shared field; when no hit qualifies, the field
                // keeps its old value but null is returned.
                hit = temphit;
                hitLayer=true;
            }
            
            if (hits.Length > 0 && hitLayer) {
                // we perform an extended hit test against objects that have a GuiObject component so that they can override the hit and pass back more relevant info.
                GuiObject guiObj = hit.collider.gameObject.GetComponent(typeof(GuiObject)) as GuiObject;
                if (guiObj) guiObj.Recast(ref hit);
                
                // Recast may replace the hit; a hit left without a collider yields null.
                if (hit.collider) {
                    return hit.collider.gameObject;
                }            
            }
            return null;
        }
    }
        
    public bool GuiEnabled {
        get {
            return guiEnabled;
        }
        set {
            guiEnabled = value;
        }
    }
        
    public void SetupGuiGameObject(GameObject obj) {
        // Only objects still on layer 0 get the GUI layer. Parented objects get their local z
        // forced to the UIDepth of the static instance.
        if (obj.layer == 0) {
            obj.layer = GUILayer;
        }
        // This function forces gui objects to sit on the UI plane.
        if(obj.transform.parent != null){
            Vector3 localPos = obj.transform.localPosition;
            localPos.z = Instance.UIDepth;
            obj.transform.localPosition = localPos;
        }
    }
    
    public void SetModalOwner(GameObject obj) {
        modalOwner = obj;
    }
    
    public void SetFocus(GameObject obj) {
        if (obj != null) {
            focusGuiObject = obj.GetComponent<GuiObject>();
        } else {
            focusGuiObject = null;
        }
    }
    
    void Awake() {
        s_mgr = this;
    }
    
    RaycastHit hit;
    void Update() {
        if (!guiEnabled) { 
            return;
        }
    
        GameObject mouseOverObject = this.MouseOverObject;
        
        // Walks up from the hovered object through its parents. If none of them is the modal
        // owner, the frame ends before any event and lastGuiObject stays as it was; when nothing
        // is hovered the check is passed.
        if (modalOwner != null && mouseOverObject != null) {
            bool haveMatchingOwner = false;
            GameObject current = mouseOverObject;
            do {
                if (modalOwner == current) {
                    haveMatchingOwner = true;
                    break;
                }
                if (current.transform.parent == null) {
                    break;
                }
                current = current.transform.parent.gameObject;
            } while ((current != null));
            
            if (!haveMatchingOwner) {
                return;
            }
        }
        
        GuiObject guiObj = null;
        if (mouseOverObject) {
            guiObj = mouseOverObject.GetComponent(typeof(GuiObject)) as GuiObject;
        }
        
        if (focusGuiObject != null) {
            Utils.Assert(focusGuiObject == guiObj, "Focus gui object is not what was resolved in the hit test");
        }
            
        bool buttonDown = Utils.IsMouseButtonDown();
        bool buttonPress = Utils.IsMousePressed();
        if (guiObj) {
            // Moving onto a new object while the button is held releases the old object as not
            // over and clears the held flag. It then sends leave to the old object and enter to
            // the new one.
            if (lastGuiObject != guiObj) {
                if (buttonPressed && lastGuiObject != null) {
                    lastGuiObject.OnInputRelease(false);
                }
                buttonPressed = false;
                
                if (lastGuiObject != null) {
                    lastGuiObject.OnInputLeave();
                }
                guiObj.OnInputEnter(ref hit);
            }
            
            // Trace: a frame with buttonDown over a button sends OnInputPress and sets
            // buttonPressed. Later frames with buttonPress true send only OnInputMove. The first
            // frame with buttonPress false sends OnInputRelease(true), which for PushButton runs
            // DoButtonAction.
            guiObj.OnInputMove(ref hit, buttonPress);
            if (buttonDown && !buttonPressed) {
                guiObj.OnInputPress();
            }
            
            if (buttonPressed && !buttonPress) {
                guiObj.OnInputRelease(true);
                buttonPressed = false;
            }
            
            if (buttonDown) buttonPressed = buttonDown;
        }
        else if (lastGuiObject) {
            if (buttonPressed && !buttonPress) {
                lastGuiObject.OnInputRelease(false);
            }
            lastGuiObject.OnInputLeave();
        }
        
        lastGuiObject = guiObj;
    }
}
