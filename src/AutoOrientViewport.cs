/*
 * Stores inspector-set viewport rectangles for portrait and landscape on two screen classes, plus
 * a render target material.
 */
using UnityEngine;

public class AutoOrientViewport : MonoBehaviour
{
    // Inspector
    public Rect portraitHD;
    public Rect landscapeHD;

    public Rect portraitIPhone;
    public Rect landscapeIPhone;
    
    public Material renderTargetMaterial;
}
