using UnityEngine;

/// <summary>
/// Push button a gui object that provides input via 3d collision tests on the gui object.
/// Use GuiManager to setup the camera required for this to function.
/// </summary>
[AddComponentMenu("User Interfaces/Push Button")]
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class PushButton : GuiObject {
    public enum RenderState {
        None,
        Inactive,
        InactiveMaterial,
        Normal,
        Hover,
        Pressed,
        NormalClicked,
        HoverClicked,
        PressedClicked
    }

    public Material NormalMaterial;
    public Material HoverMaterial;
    public Material PressMaterial;
    public Material InactiveMaterial;
    public bool Active = true;

    /// <summary>
    /// Highlight object for modal d-pad input in the frontend.
    /// </summary>
    public GameObject selectedHighlightObject;//highlighted object. Used for Modal D-pad input in the frontend.
    /// <summary>
    /// Recorded in Start; SetVisibility restores the button to this position.
    /// </summary>
    Vector3 ButtonPos; // There is potential for this to be affected by standard animation so we'll record the "correct" position when we Init the button
    bool visible=true;
    
    bool pressed = false;
    bool hovering = false;
    
    KeyCode respondToKey = KeyCode.None;
    public bool IsButtonPressed() {
        return pressed;
    }
    public KeyCode RespondToKeyPress {
        set {
            respondToKey = value;
        }
        get {
            return respondToKey;
        }
    }    
    // this function will turn the button on or off. We will use this as the "hide" function instead of instantiating/destroying new button controllers.
    // The SetVisibility function must be called after the button is initialized (Init phase). if not it has the chance to overwrite the button position.
    public void SetVisibility(bool fState) {
        visible = fState;
        // The button visibility feature is implemented via hiding the button behind the "camera", this way we don't have to change the position or have the button know about how it is displayed
        if (visible) {
            transform.position = ButtonPos;
        } else {
            transform.position = Vector3.up * 1000;
        }
    }
    // begin button API functions
    public bool IsHovering {
        get {
            return hovering;
        }
    }
    public bool IsActive {
        get {
            return Active;
        }
        set {
            // Materials are only refreshed on a real change.
            if(Active == value) return;
            Active = value;
            // A button turned off is no longer pressed or hovered.
            if (!Active) pressed = hovering = false;
            MaterialChange();
        }
    }

    /// <summary>
    /// Updates the material for the button to match what it should look like.
    /// </summary>
    public virtual void MaterialChange() {
        if (renderer == null) return;
        if (!Active){
            // inactive button case
            if (InactiveMaterial != null)
			{
                renderer.sharedMaterial = InactiveMaterial;
            }
			else{
                renderer.enabled = false;
            }
        } else {
            renderer.enabled = true;
        }
        if (Active) {
            if (NormalMaterial) {
                renderer.sharedMaterial = NormalMaterial;
            }
            if (hovering && HoverMaterial) {
                renderer.sharedMaterial = HoverMaterial;
            }
            if (pressed && PressMaterial) {
                renderer.sharedMaterial = PressMaterial;
            }
        }
    }
    
    /// <summary>
    /// This function called when the button state might be updated, once per Update() when active.
    /// </summary>
    public virtual void DoUpdateButtonState() {
    }
    
    /// <summary>
    /// This is the main focal point function for the button.
    /// This is where your clicking behavior will happen.
    /// Provide the button a On Release unity event to activate this.
    /// </summary>
    public virtual void DoButtonAction() {
    }
    
    public virtual void OnHoverStart() {
        hovering = true;
    }
    
    public virtual void OnHoverEnd() {
        hovering = false;
    }
    
    /// <summary>
    /// Inactive buttons ignore every input event; turning a button off clears its hover and press
    /// flags.
    /// </summary>
    public override void OnInputEnter(ref RaycastHit hit) {
        if (!Active) return;
        OnHoverStart();
        MaterialChange();
        base.OnInputEnter(ref hit);
    }
    public override void OnInputLeave() {
        if (!Active) return;
        // Leaving clears the press, so letting go outside never clicks.
        pressed = false;
        OnHoverEnd();
        MaterialChange();
        base.OnInputLeave();
    }
    public override void OnInputPress() {
        if (!Active) return;
        pressed = true;
        MaterialChange();
        base.OnInputPress();
    }
    /// <summary>
    /// The action runs only when the release happens over this button.
    /// </summary>
    public override void OnInputRelease(bool releasedOverObject) {
        if (!Active) return;
        if (releasedOverObject == true) {
            DoButtonAction();
        }
        pressed = false;
        MaterialChange();
        base.OnInputRelease(releasedOverObject);
    }
    /// <summary>
    /// This function is called when the button is initialized.
    /// Here you may adjust the button's state and properties, ie setting up materials, setting initial state (IsActive)
    /// </summary>
    public virtual void InitializeButtonState() {
    }

    /// <summary>
    /// Start this instance.
    /// Called before the first update.
    /// </summary>
    public void Start () {
        if (GuiManager.Instance != null) {
            GuiManager.Instance.SetupGuiGameObject(gameObject);
        } else {
            Utils.LogError("PushButton expected to find a Gui Manager attached to the camera");
        }
        // The position is recorded after the manager may have adjusted local z, so SetVisibility
        // restores the adjusted position.
        ButtonPos = transform.position;
        InitializeButtonState();
    }

    /// <summary>
    /// Update this instance.
    /// Called once per update.
    /// Update button state and "respond to key".
    /// </summary>
    public void Update () {
        // Always update the button state (i.e. Active state, modal presence...).
        DoUpdateButtonState();
        if (respondToKey == KeyCode.None) {
            return;
        }
        // The key fires the action on key up, as a click does: only while the button is active.
        if (Active && Input.GetKeyUp(respondToKey)) {
            DoButtonAction();
        }
    }
}
