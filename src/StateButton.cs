/*
 * A toggle button that shows one of six materials chosen by its checked, pressed and hover state.
 * Input callbacks set those flags and call ResolveMaterial, and a release over the button flips
 * the checked state and runs DoButtonAction. Start records the position that SetVisibility
 * restores.
 */
using UnityEngine;

[AddComponentMenu("User Interfaces/State Button")]
public class StateButton : GuiObject
{
	
	// Light button materials
	public Material uncheckedNormalMaterial = null;
	public Material uncheckedHoverMaterial = null;
	public Material uncheckedPressMaterial = null;
	public Material checkedNormalMaterial = null;
	public Material checkedHoverMaterial = null;
	public Material checkedPressMaterial = null;
	public Material inactiveMaterial = null;
	public bool Active = true;
	public bool VisibleState = true;
	/// <summary>
	/// World position captured in Start; calling SetVisibility(true) before Start would move the
	/// button to the origin.
	/// </summary>
	Vector3 ButtonPos;
	
	public bool clickState = false;
	bool PressedState = false;
	bool hoverState = false;
	
	public GameObject selectedHighlightObject = null;
		
	public bool IsButtonPressed()
	{
		return PressedState;
	}
	
	public bool ClickState
	{
		set 
		{
			// Setting this from code changes the look but does not run DoButtonAction.
			clickState = value;
			ResolveMaterial();
		}
		get { return clickState; }
	}
	
	public void SetVisibility(bool fState)
	{
		VisibleState = fState;
		if (VisibleState)
		{
			transform.position = ButtonPos;
		}
		else
		{
			// Hiding parks the button 100 units up in world space instead of disabling it.
			transform.position = Vector3.up * 100;
		}
	}
	
	public virtual void DoButtonAction()
	{
		
	}
	
	public virtual void OnHoverStart()
	{
		
	}
	
	public virtual void OnHoverEnd()
	{
		
	}
	
	public override void OnInputEnter(ref RaycastHit hit)
	{
		// Hover state highlighting
		hoverState = true;
		ResolveMaterial();
		OnHoverStart();		
		base.OnInputEnter(ref hit);
	}
	
	public override void OnInputLeave()
	{
		// Unassert that we are over this guy
		hoverState = false;	
		ResolveMaterial();		
		
		OnHoverEnd();		
		base.OnInputLeave();
	}
	
	public override void OnInputPress()
	{
		PressedState = true;
		ResolveMaterial();
	
		base.OnInputPress();		
	}
	
	public override void OnInputRelease(bool releasedOverObject)
	{		
		// Pressed is cleared before ResolveMaterial runs, so a release shows the hover or normal
		// material of the new checked state.
		PressedState = false;
		
		// Only a release over the button toggles the checked state and runs DoButtonAction.
		if (releasedOverObject)
		{
			clickState = !clickState;
			DoButtonAction();			
		}
		ResolveMaterial();
		
		base.OnInputRelease(releasedOverObject);
	}

	private void ResolveMaterial()
	{
		// Pressed beats hover, which beats normal: a checked button that is both hovered and
		// pressed shows checkedPressMaterial.
		if (clickState)
		{
			if (PressedState)
			{
				renderer.sharedMaterial = checkedPressMaterial;
			}
			else if (hoverState)						
			{
				renderer.sharedMaterial = checkedHoverMaterial;
			}
			else
			{
				renderer.sharedMaterial = checkedNormalMaterial;	
			}
		}
		else
		{
			if (PressedState)
			{
				renderer.sharedMaterial = uncheckedPressMaterial;
			}
			else if (hoverState)			
			{
				renderer.sharedMaterial = uncheckedHoverMaterial;
			}
			else
			{
				renderer.sharedMaterial = uncheckedNormalMaterial;				
			}			
		}		
	}
	
	public virtual void InitializeButtonState()
	{
		// Called once from Start to show the starting material.
		ResolveMaterial();
	}
	
	// Use this for initialization
	public void Start() 
	{	
		if (GuiManager.Instance != null)
		{
			GuiManager.Instance.SetupGuiGameObject(gameObject);
		}
		ButtonPos = transform.position;
		InitializeButtonState();
	}	
}
