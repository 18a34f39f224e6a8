/*
 * Turns drags across its surface into a scroll value T between 0 and 1. In virtual window mode it
 * also forwards pointer events into a scene that its own camera renders to a texture shown on its
 * material. Recast finds the GuiObject under the pointer in that scene and sends it enter and
 * leave, and press, move and release go on to it. Awake builds the camera, whose texture comes
 * from RenderTargetManager.
 */
using UnityEngine;

[AddComponentMenu("User Interfaces/Scroll Area")]
public class ScrollArea : GuiObject
{
	public bool horizontal = false;
	public float scrollRate = 0.1f; // The scrollrate is the delta vertical position time the scrollrate
	public float scrollThreshold = 0.01f;
	public float t = 0.0f;
	public float snapdistance = 0.0f;
	public float scrollVelocityDamper = 0.0f;
	public RaycastHit lastHit;
	private bool lastPressed = false;
	
	public bool virtualWindow;
	public Camera virtualWindowCamera;
	public GameObject virtualWinCamPrefab;
	
	public bool eatInput;
	
	private GuiObject overObject;
	private bool scrollEnabled = true;
	private float startT;
	
	private bool lastLandscape;
	
	private GameObject virtualWindowHolder;	
	
	private RenderTargetCamera rtCamera;	

	/// <summary>
	/// True only from a press forwarded to the hovered object until the hovered object changes or
	/// is left; it decides whether the release counts as a click.
	/// </summary>
	private bool sameObject = false;
	
	public RenderTargetManager.RenderTargetType renderTargetType;
	public ScrollActor cameraActor;
	public override void Recast (ref RaycastHit hit)
	{
		if (!virtualWindow)
			return;
		
		if (rtCamera)			
			rtCamera.IsDirty = true;
		
		// While a drag is eating input the hovered object is frozen, so nothing under the pointer
		// gets enter or leave events.
		if (eatInput) 
			return;
		
		int w = Screen.width;
		int h = Screen.height;
		if (virtualWindowCamera.targetTexture)
		{
			w = virtualWindowCamera.targetTexture.width;
			h = virtualWindowCamera.targetTexture.height;
		}
		
		// Maps the outer hit's texture coordinate through the material's tiling into the virtual
		// camera's pixels: u 0.5, scale 1, offset 0 and a 512-wide texture give x 256.
		float x = (hit.textureCoord.x * renderer.material.mainTextureScale.x + renderer.material.mainTextureOffset.x) * w;
		float y = (hit.textureCoord.y * renderer.material.mainTextureScale.y + renderer.material.mainTextureOffset.y) * h;
		Vector3 off = new Vector3(x, y, virtualWindowCamera.transform.position.z);							
		Ray ray = virtualWindowCamera.ScreenPointToRay(off);
		RaycastHit[] hits =  Physics.RaycastAll(ray);
		
		GuiObject hitObject = null;
		foreach (RaycastHit camerahit in hits)
		{
			int lmask = 1 << camerahit.collider.gameObject.layer;
			// Skips colliders on layers the virtual camera does not draw; the first remaining hit
			// that has a GuiObject wins.
			if ((lmask & virtualWindowCamera.cullingMask) != lmask)
				continue;
			
			hitObject = camerahit.collider.gameObject.GetComponent(typeof(GuiObject)) as GuiObject;
			
			if (hitObject == null)
				continue;
			
			break;
		}
		
		// If there is a different (or no) object clicked over
		if (hitObject != overObject)
		{
			// Leave the old one
			if (overObject && !eatInput)
			{
				overObject.OnInputLeave();
			}
			
			// Enter the new one
			if (hitObject && !eatInput)
			{
				hitObject.OnInputEnter(ref hit);
			}
			
			sameObject = false;
			// Make the current one the old one
			overObject = hitObject;
		}
		
		base.Recast (ref hit);
	}

	public float T
	{
		set { t = Mathf.Clamp01(value); }
		get { return scrollEnabled ? t : 0.0f; }
	}
	
	public bool IsScrollEnabled
	{
		get { return scrollEnabled; }
		set { scrollEnabled = value; }
	}

	public ScrollActor CameraActor
	{
		get { return cameraActor; }
	}
	
	public bool IsVirtualWindowDirty
	{
		get { return rtCamera ? rtCamera.IsDirty : false; }
		set { if (rtCamera) rtCamera.IsDirty = value; } 
	}
	
	public override void OnInputMove(ref RaycastHit hit, bool pressed)
	{		
		if (overObject && !eatInput)
		{
			overObject.OnInputMove(ref hit, pressed);
		}
		
		if (scrollEnabled == false)
		{
			return;
		}
		
		if (pressed)
		{
			if (lastPressed)
			{
				// Calculate the delta
				// Figure out about which axis we are scrolling on
				Vector3 point1 = lastHit.point;
				Vector3 point2 = hit.point;
				bool moveUp = false;

				// Zeroing the other axis and z leaves only the drag distance along the scroll
				// axis.
				if (horizontal)
				{
					point1.y = 0.0f;
					point2.y = 0.0f;				
					moveUp = point1.x > point2.x;
				}
				else
				{
					point1.x = 0.0f;
					point2.x = 0.0f;
					moveUp = point1.y > point2.y;
				}
				point1.z = 0.0f;
				point2.z = 0.0f;

				point1 -= point2;
				// Vertically, a drop in y from 2 to 1.5 with scrollRate 0.1 lowers T by 0.05.
				if (moveUp)
				{
					T -= point1.magnitude * scrollRate;
				}
				else
				{
					T += point1.magnitude * scrollRate;
				}
				
				T = Mathf.Min(1.0f, Mathf.Max(0.0f, T));
				
				// startT is T at press time; once the drag moves T past scrollThreshold, the child
				// is left and input is eaten until release.
				if (Mathf.Abs(startT - T) > scrollThreshold)
				{
					if (overObject && !eatInput)
					{
						overObject.OnInputLeave();
					}
				
					eatInput = true;					
				}
			}
			lastHit = hit;
		}
		lastPressed = pressed;
	}
	
	public override void OnInputRelease(bool releasedOverObject)
	{
		if (!eatInput && overObject != null)
		{
			// The child sees a release over it only if it also took the press.
			overObject.OnInputRelease(releasedOverObject && !eatInput && sameObject);
		}
		
		lastPressed = false;
		eatInput = false;
		base.OnInputRelease(releasedOverObject);		
	}
	
	public override void OnInputPress()
	{		
		startT = T;
		if (overObject)
		{			
			if (!eatInput)
			{
				overObject.OnInputPress();		
				sameObject = true;				
			}
		}
		else
		{
			base.OnInputPress();
		}
	}
	
	public override void OnInputLeave()
	{
		if (overObject && overObject != this)
		{
			if (!eatInput)
			{
				overObject.OnInputLeave();
			}
			sameObject = false;	
		}
		else
		{
			base.OnInputLeave();
		}
	}
	
	public override void OnInputEnter(ref RaycastHit hit)
	{
		if (overObject && overObject != this)
		{
			if (!eatInput)
			{			
				overObject.OnInputEnter(ref hit);
			}
		}
		else
		{
			base.OnInputEnter (ref hit);
		}
	}
	
	public GameObject VirtualWindowItemHolder
	{
		get { return virtualWindowHolder; }
	}
	
	private void OnApplicationResume()
	{
		// RenderTargetManager may have destroyed the texture on focus loss, so a missing one is
		// requested again and reattached to the material.
		if (virtualWindowCamera.camera.targetTexture == null)
		{
			virtualWindowCamera.camera.targetTexture = RenderTargetManager.Instance.CreateRenderTarget(renderTargetType);
		}
		renderer.sharedMaterial.mainTexture = virtualWindowCamera.gameObject.camera.targetTexture;
	}
		
	public virtual void CreateRenderTarget(Camera camera)
	{
		Utils.Assert (camera != null, "There is no camera attached to the scroll area");
		if (camera.targetTexture == null)
		{
			camera.targetTexture = RenderTargetManager.Instance.CreateRenderTarget(renderTargetType);
		}
	}
	
	public virtual void CreateCamera()
	{
		if (virtualWindowCamera)
			DestroyObject(virtualWindowCamera.gameObject);
		
		GameObject go;
		if (virtualWinCamPrefab)
		{
			go = Instantiate(virtualWinCamPrefab, transform.position, transform.rotation) as GameObject;
		}
		else
		{
			go = new GameObject("Virtual Window Camera for " + gameObject.name);
			Camera camera = go.AddComponent<Camera>();
			// The default camera is square and orthographic, clears to transparent white, draws
			// only layer 10 (mask 1024), and carries a ScrollActor so it moves with T.
			camera.aspect = 1;
			camera.orthographic = true;
			camera.orthographicSize = 16.7f;
			camera.backgroundColor = new Color(1,1,1,0);
			camera.clearFlags = CameraClearFlags.SolidColor;		
			camera.cullingMask = 1024;
			go.AddComponent<ScrollActor>();
		}
		virtualWindowCamera = go.camera;
		
		CreateRenderTarget(go.camera);
		
		rtCamera = go.GetComponent<RenderTargetCamera>();
		if (rtCamera == null)
		{
			rtCamera = go.AddComponent<RenderTargetCamera>();
		}
		
		renderer.sharedMaterial.mainTexture = go.camera.targetTexture;		
		cameraActor = go.GetComponent(typeof(ScrollActor)) as ScrollActor;
		if (cameraActor)
		{
			cameraActor.scrollArea= this;
		}				
		
		go.transform.parent = virtualWindowHolder.transform.parent;		
		lastLandscape = Utils.IsLandscape;		
		IsVirtualWindowDirty = true;
	}
	
	private void OnDestroy()
	{
		// The camera and holder are not children of this object, so they are destroyed explicitly.
		if (virtualWindowCamera)
			DestroyObject(virtualWindowCamera.gameObject);
		
		if (virtualWindowHolder)
			DestroyObject(virtualWindowHolder);
	}

	private void Awake()
	{
		if (virtualWindow)
		{
			// The holder must exist before CreateCamera, which reads its transform.
			virtualWindowHolder = new GameObject("Virtual Window Holder");		
			CreateCamera();
		}

		// Recast depends on hit.textureCoord, which Unity fills only for MeshCollider hits.
		if (GetComponent<MeshCollider>() == null)
		{
			Debug.LogError("A mesh collider on the ScrollArea could not be found.");
		}
	}
	
	private void Start() 
	{
		if (GuiManager.Instance != null)
		{
			GuiManager.Instance.SetupGuiGameObject(gameObject);
		}
	}

	private void Update() 
	{
		if (lastLandscape != Utils.IsLandscape)
		{			
		}
	}
}
