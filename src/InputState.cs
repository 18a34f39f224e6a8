using UnityEngine;

/// <summary>
/// Tints this object's material red while the mouse is pressed and green otherwise, checked every
/// frame.
/// </summary>
public class InputState : MonoBehaviour {
	// Update is called once per frame
	void Update () {
		// Update Color
        if (Utils.IsMousePressed())
            renderer.material.color = new Color(1, 0, 0, 1);
        else
            renderer.material.color = new Color(0, 1, 0, 1);
    }
}
