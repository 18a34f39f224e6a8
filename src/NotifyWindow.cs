using UnityEngine;

public class NotifyWindow : MonoBehaviour 
{
	public GameObject	textObj1;
	public GameObject	textObj2;
	public GameObject	textObj3;
	
	private float		startTime;
	public float		timeRemaining = 0.0f;
	
	private float		seconds = 1000.0f;
	
	
	public void SetNotification(string text1, string text2, string text3, float time)
	{
		// Real time, as at normal speed whatever the time scale, also while the game is paused.
		startTime = Time.realtimeSinceStartup;
		// Until this is called, seconds stays at 1000 so the window lasts a long time.
		seconds = time;
		LocalizeText lt = (LocalizeText)textObj1.GetComponent(typeof(LocalizeText));
		
		if(lt)
		{
			lt.SetTextID(text1, "Notify");	
		}
		else
		{
			TextMesh no = (TextMesh)textObj1.GetComponent(typeof(TextMesh));
			if(no)
			{
				no.text = text1;
			}
		}
		
		lt = (LocalizeText)textObj2.GetComponent(typeof(LocalizeText));
		if(lt)
		{
			lt.SetTextID(text2, "Notify");	
		}
		else
		{
			TextMesh no = (TextMesh)textObj2.GetComponent(typeof(TextMesh));
			if(no)
			{
				no.text = text2;
			}
		}

		// The third line is optional; the first two text objects must be set.
		if(!textObj3)
			return;
		
		lt = (LocalizeText)textObj3.GetComponent(typeof(LocalizeText));
		if(lt)
		{
			lt.SetTextID(text3, "Notify");	
		}
		else
		{
			TextMesh no = (TextMesh)textObj3.GetComponent(typeof(TextMesh));
			if(no)
			{
				no.text = text3;
			}
		}
	}
	
	void Update ()
	{
		// Close once the time has run out and tell GameState the window is gone.
		if(Time.realtimeSinceStartup - startTime > seconds)
		{
			GameObject.DestroyObject(this.gameObject);
			GameState.Instance.CloseNotificationWindow();
			return;
		}

		// Negative while the window is open, e.g. -2 when two seconds remain.
		timeRemaining = Time.realtimeSinceStartup - startTime - seconds;
	}
}
