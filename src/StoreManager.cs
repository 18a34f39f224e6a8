/*
 * Store dialog that creates one button per store item and lays out those on the chosen tab.
 * InitializeButtonState instantiates the item prefab for each item, wires item and controller,
 * parents it under the scroll area's item holder, shows the current tab and pauses the game.
 * SetTab places the tab's visible buttons in a grid, parks the rest off-screen, swaps the panel
 * texture and enables scrolling past six buttons.
 */
using UnityEngine;

public class StoreManager : ButtonCloseDialog {
	
	// item to be instantiated for the buttons
	public GameObject storeItem;
	
	// step in x direction
	public float stepX = 1.0f;
	
	// step in y direction
	public float stepY = 1.0f;
	
	// screen placement
	public float startX = 0.0f;
	public float startY = 0.0f;
	
	public int currentTab = 0;
	
	public StoreButton[] buttonList = null;
	
	public ScrollArea scrollArea = null;
	public GameObject scrollBar = null;
	
	public Texture tab1 = null;
	public Texture tab2 = null;
	
	public LocalizeText coinCounter = null;
	
	public void SetTab(int tab)
	{
		float x = startX;
		float y = startY;
		
		int displayedButtons = 0;
		
		for (int i = 0; i < buttonList.Length; i++)
		{
			if (buttonList[i].item.Tab != tab || !buttonList[i].item.IsVisible)
			{
				// Hidden buttons move 1000 units right instead of being deactivated.
				buttonList[i].gameObject.transform.position = Vector3.right * 1000;
				continue;
			}
			
			displayedButtons++;
				
			buttonList[i].gameObject.transform.position = new Vector3(x, y, -2);
			
			x += stepX;
			// Wraps after two columns: with startX 0 and stepX 1, x goes 0, 1, then 2 passes 1.9
			// so x resets and y advances.
			if (x >= startX + stepX * 1.9f)
			{
				x = startX;
				y += stepY;
			}
		}
		
		if (tab == 0)
			renderer.material.mainTexture = tab1;
		else
			renderer.material.mainTexture = tab2;
		
		if (displayedButtons > 6)
		{	
			scrollArea.IsScrollEnabled = true;
		
			// y has already advanced past the last row, so the scroll end is half that final
			// offset.
			scrollArea.cameraActor.endPos.y = y / 2.0f;
			
			if (scrollBar)
				scrollBar.active = true;
		}
		else
		{
			scrollArea.IsScrollEnabled = false;
			if (scrollBar)
				scrollBar.active = false;
		}
		
		scrollArea.IsVirtualWindowDirty = true;
	}
	
	public override void DoButtonAction()
	{
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.SlideStoreUp, 1.0f, AudioManager.AudioPriority.High);
		
		base.DoButtonAction ();
	}
	
	public override void DoUpdateButtonState()
	{
		coinCounter.RebuildText();
		
		base.DoUpdateButtonState();
	}
	
	public override void InitializeButtonState()
	{
		int count = Store.Instance.StoreItemCount;
		
		StoreItem[] items = Store.Instance.GetAllStoreItems();
		
		buttonList = new StoreButton[count];
		
		for (int i = 0; i < count; i++)
		{
			GameObject item = Instantiate(storeItem) as GameObject;
			
			buttonList[i] = item.GetComponent<StoreButton>();
			buttonList[i].item = items[i];
			buttonList[i].controller = controller;
			
			item.transform.parent = scrollArea.VirtualWindowItemHolder.transform;
		}
		
		SetTab(currentTab);
		
		GameState.IsGamePaused = true;
		
		base.InitializeButtonState();
	}
}
