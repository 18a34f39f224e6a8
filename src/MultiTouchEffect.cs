using UnityEngine;

/// <summary>
/// One-shot targeted powerup: it stays armed until the player presses and releases on the play
/// field, then fires on the marble under the touch.
/// </summary>
public class MultiTouchEffect : MonoBehaviour
{
	public enum TouchEffect
	{
		Bomb,
		Fire,
		Lightning,
	}
	
	// use this when calling the effect callback for a ball
	public delegate void BeginEffectCallback(BallDescriptor ball);
	public GameObject playField = null;
	
	public GameObject bombNotifyPrefab;
	public GameObject fireNotifyPrefab;
	public GameObject lightningNotifyPrefab;
	
	public GameObject currentNotify = null;
	
	public BeginEffectCallback currentEffectCallback = null;
	
	// singleton instance
	static MultiTouchEffect s_mteffect = null;
	
	bool lastMouseDownState = false;
	bool activateAction = false;
	
	public static MultiTouchEffect Instance
	{
		get
		{
			if (!s_mteffect)
				Debug.LogError("Drop Controller is null. It's not valid to call Instance yet.");
			return s_mteffect;
		}
	}
		
	// Use this for initialization
	void Start ()
	{
		s_mteffect = this;
		
		// Disabled until an effect starts, so Update does no raycasts while idle.
		CancelEffect();
	}
	
	// only valid for the shader pass
	public bool IsEffectActive
	{
		get
		{
			return enabled && currentEffectCallback != null;
		}
	}
	
	// leave this effect active until we 'touch' a single ball?
	public void BeginCurrentEffect(TouchEffect fx, BeginEffectCallback effect)
	{
		// just to be sure
		CancelEffect();
		
		// allocate our display object
		switch (fx)
		{
		case TouchEffect.Bomb:
			currentNotify = Instantiate(bombNotifyPrefab) as GameObject;
			break;
		case TouchEffect.Fire:
			currentNotify = Instantiate(fireNotifyPrefab) as GameObject;
			break;
		case TouchEffect.Lightning:
			currentNotify = Instantiate(lightningNotifyPrefab) as GameObject;
			break;
		};
		
		// activate the update logic
		enabled = true;
		
		// set our callback
		currentEffectCallback = effect;
		
		// treat the mouse as if it were up
		lastMouseDownState = Utils.IsMousePressed();
		activateAction = false;
	}
	
	// release the effect
	public void CancelEffect()
	{
		if (currentNotify)
			Destroy(currentNotify);
		currentNotify = null;
		
		enabled = false;
		currentEffectCallback = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// find our touch location
		Vector3 pos = Utils.MouseWorldPos;
		pos.z = -20.0f;
		
		Ray ray = new Ray(pos, Vector3.forward);
		
		RaycastHit[] hits = Physics.RaycastAll(ray);
		
		bool didHit = false;
		BallDescriptor hitBall = null;
				
		foreach (RaycastHit hit in hits)
		{
			if (hit.collider.gameObject == playField)
			{
				// draw sparkles
				didHit = true;
				pos.x = Mathf.Lerp(-DropController.Instance.playAreaWidth, 
							DropController.Instance.playAreaWidth, hit.textureCoord.x);
				// The field's texture UV maps to world space, x across plus or minus the play
				// width and y across plus or minus 18, then is divided by the ball renderer's
				// scale.
				pos.y = Mathf.Lerp(-18.0f, 18.0f, hit.textureCoord.y);
				
				// fix any errors the scaling introduces
				Vector3 scale = BallRenderer.Instance.gameObject.transform.localScale;
				pos.x *= 1.0f / scale.x;
				pos.y *= 1.0f / scale.y;
				
				// calculate a new ray
				ray = new Ray(pos, Vector3.forward);
				
				float markerSize = 1.0f;
				BallRenderer.Instance.DrawSprite(MarbleAtlas.ID.MARBLEHIGHLIGHT64, 
						pos.x - markerSize, pos.y - markerSize,
						pos.x + markerSize, pos.y + markerSize);
			}
		}
		
		// no action can be taken
		if (!didHit)
			return;
						
		// A second cast through the remapped point finds the marble in ball-renderer space.
		hits = Physics.RaycastAll(ray);
		
		foreach (RaycastHit hit in hits)
		{
			hitBall = hit.collider.gameObject.GetComponent(typeof(BallDescriptor)) as BallDescriptor;
			if (hitBall != null)
			{
				// done searching
				break;
			}
		}
		
		// did we go down and come up?
		if (activateAction && !Utils.IsMousePressed())
		{				
			// invalid action
			if (hitBall == null)
				CancelEffect();
			// already handled the invalid action
			else if (currentEffectCallback != null)
				currentEffectCallback(hitBall);
		}
		
		if (Utils.IsMousePressed())
			activateAction = true;
		else
			activateAction = false;
	}
}
