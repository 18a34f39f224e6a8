/*
 * Lets a camera draw extra layers for a single frame. EnableLayer adds a layer to the camera's
 * culling mask, and after the camera renders, the mask falls back to layer 0 alone.
 */
using UnityEngine;

public class OneShotRenderController : MonoBehaviour 
{
	Camera cam;
	private void Start()
	{
		cam = (Camera)GetComponent(typeof(Camera));
		if(!cam)
		{
			Debug.LogError("OneShotRenderController wasn't added to a camera object.");
		}
	}
	
	public void EnableLayer(int layer)
	{
		// Masking with 31 keeps the shift inside the 32-bit mask, so layer 33 sets bit 1.
		cam.cullingMask = cam.cullingMask | (1 << (layer & 31));	
	}
	
	private void OnPostRender()
	{
		// Whether nothing or something changed, don't render anymore.
		cam.cullingMask = 1;
	}
}
