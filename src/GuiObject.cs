using UnityEngine;

/// <summary>
/// Base class for gui behaviors. Is extended by PushButton currently.
/// </summary>
[AddComponentMenu("User Interfaces/GUI Object")]
public class GuiObject : MonoBehaviour {
    /// <summary>
    /// Hooks called by GuiManager. Recast may change the hit before it is used.
    /// </summary>
    public virtual void Recast(ref RaycastHit hit) {}
    public virtual void OnInputEnter(ref RaycastHit hit) {}
    public virtual void OnInputMove(ref RaycastHit hit, bool pressed) {}
    public virtual void OnInputLeave() {}
    public virtual void OnInputPress() {}
    public virtual void OnInputRelease(bool releasedOverObject) {}
}
