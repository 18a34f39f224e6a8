using UnityEngine;

/// <summary>
/// Forwards input to the GuiObject found by raycasting from the texture hit point mapped through
/// cameraRedirect's transform.
/// </summary>
public class VirtualWindow : GuiObject
{
	public Camera cameraRedirect = null;
	private GuiObject overObject;
	
	private bool ResolveOverObject(ref RaycastHit hit)
	{
		overObject = null;
		if (cameraRedirect == null)
			return false;
		
		Debug.Log("VirtualWindow hit: " + hit.textureCoord);
		
		// The screen coordinates of the texture is likely different than the screen coordinates
		// The texture coord should also be in 3d space if the plane is on the x/y plane
		Vector3 textureCoord = hit.textureCoord;
		// Flip the y coordinate.  In newer unity versions an option will be available
		textureCoord.y = 1f - textureCoord.y;
		Vector3 point = cameraRedirect.transform.localToWorldMatrix.MultiplyPoint(textureCoord);
		Vector3 position =cameraRedirect.transform.localToWorldMatrix.MultiplyPoint(textureCoord);
		
		// Push in closely
		point.z = cameraRedirect.transform.position.z;
		
		Debug.Log("VirtualWindow new position: " + point + " Camera view: " + position);
		
		Ray ray = new Ray(point, Vector3.forward);
		// The raycast overwrites the caller's hit with the hit inside the window.
		if (Physics.Raycast(ray, out hit))
		{
			overObject = hit.collider.gameObject.GetComponent(typeof(GuiObject)) as GuiObject;
			if (overObject)
			{
				Debug.Log ("VirtualWindow over " + overObject.gameObject.name);
				return true;
			}
		}		
		return false;
	}
	
	public override void OnInputEnter (ref RaycastHit hit)
	{
		Debug.Log("Virtual window: OnInputEnter");		
		if (ResolveOverObject(ref hit))
		{
			overObject.OnInputEnter(ref hit);
		}
		base.OnInputEnter (ref hit);
	}
	
	public override void OnInputMove (ref RaycastHit hit, bool pressed)
	{
		Debug.Log("Virtual window: OnInputMove");		
		if (ResolveOverObject(ref hit))
		{
			overObject.OnInputMove(ref hit, pressed);
		}		
		base.OnInputMove (ref hit, pressed);
	}
	
	public override void OnInputLeave ()
	{
		// Leave, release and press go to the object found by the last enter or move.
		if (overObject != null)
		{
			overObject.OnInputLeave();
		}
		base.OnInputLeave ();
	}
	
	public override void OnInputRelease (bool releasedOverObject)
	{
		if (overObject != null)
		{
			overObject.OnInputRelease(releasedOverObject);
		}
		base.OnInputRelease (releasedOverObject);
	}
	
	public override void OnInputPress ()
	{
		if (overObject != null)
		{
			overObject.OnInputPress();
		}
		base.OnInputPress ();
	}
	
	private void Start()
	{
		if (GuiManager.Instance != null)
		{
			GuiManager.Instance.SetupGuiGameObject(gameObject);
		}
	}
}
