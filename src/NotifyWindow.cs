/*
 * Shows up to three lines of notification text for a given number of seconds. Then it destroys its
 * own object and tells GameState that the notification window has closed. Each line goes through
 * its text object's LocalizeText with the "Notify" context when one is present, and straight into
 * the TextMesh otherwise.
 */
using UnityEngine;

public class NotifyWindow : MonoBehaviour 
{
	public GameObject	textObj1;
	public GameObject	textObj2;
	public GameObject	textObj3;
	
	private float		startTime;
	public float		timeRemaining = 0.0f;
	
	/// <summary>
	/// Until SetNotification is called, the window stays up for 1000 seconds.
	/// </summary>
	private float		seconds = 1000.0f;
	
	
	public void SetNotification(string line1, string line2, string line3, float time)
	{
		// Real time, as at normal speed whatever the time scale, also while the game is paused.
		startTime = Time.realtimeSinceStartup;
		seconds = time;
		LocalizeText lt = (LocalizeText)textObj1.GetComponent(typeof(LocalizeText));
		
		if(lt)
		{
			lt.SetTextID(line1, "Notify");	
		}
		else
		{
			TextMesh textMesh = (TextMesh)textObj1.GetComponent(typeof(TextMesh));
			if(textMesh)
			{
				textMesh.text = line1;
			}
		}
		
		lt = (LocalizeText)textObj2.GetComponent(typeof(LocalizeText));
		if(lt)
		{
			lt.SetTextID(line2, "Notify");	
		}
		else
		{
			TextMesh textMesh = (TextMesh)textObj2.GetComponent(typeof(TextMesh));
			if(textMesh)
			{
				textMesh.text = line2;
			}
		}

		// The third text object is optional; without it, line3 is ignored.
		if(!textObj3)
			return;
		
		lt = (LocalizeText)textObj3.GetComponent(typeof(LocalizeText));
		if(lt)
		{
			lt.SetTextID(line3, "Notify");	
		}
		else
		{
			TextMesh textMesh = (TextMesh)textObj3.GetComponent(typeof(TextMesh));
			if(textMesh)
			{
				textMesh.text = line3;
			}
		}
	}
	
	void Update ()
	{
		if(Time.realtimeSinceStartup - startTime > seconds)
		{
			GameObject.DestroyObject(this.gameObject);
			GameState.Instance.CloseNotificationWindow();
			return;
		}

		// Holds elapsed time minus duration, so it is negative while shown: 2 s into a 5 s window
		// it is -3.
		timeRemaining = Time.realtimeSinceStartup - startTime - seconds;
	}
}
