/*
 * Stateless helpers over Unity objects and input: spawning a prefab copy under a parent, and
 * setting activity or material alpha on an object and, optionally, its whole child tree, walked
 * depth first through transform. It also covers logging through Debug, time and digit-group
 * formatting, and thin pass-throughs to GuiManager, ScreenManager, Input and Application.
 */
using UnityEngine;
using System.Text;

//---------------------------------------------------------------------------------
// Utils
//
// Helpers shared by the game's scripts: objects, logging, formatting, mouse and
// device queries.
//
//---------------------------------------------------------------------------------

public static class Utils
{
	// Places a copy of the prefab at localPos under parent (at localPos in the world without one),
	// keeping the prefab's own rotation and scale. Without a prefab there is nothing: null.
	public static GameObject InstantiateAsChild(GameObject prefab, Vector3 localPos, GameObject parent)
	{
		if (prefab == null)
			return null;
		GameObject obj = Object.Instantiate(prefab) as GameObject;
		if (parent != null)
		{
			// Assigning parent keeps the copy's world pose, so the prefab's local rotation and
			// scale are written back afterwards, and then the local position is set.
			obj.transform.parent = parent.transform;
			obj.transform.localRotation = prefab.transform.localRotation;
			obj.transform.localScale = prefab.transform.localScale;
			obj.transform.localPosition = localPos;
		}
		else
		{
			// Without a parent only the position is set; rotation and scale stay as instantiated.
			obj.transform.position = localPos;
		}
		return obj;
	}
	
	public static void SetObjectActive(GameObject obj, bool active)
	{
		SetObjectActive(obj, active, false);
	}
	
	public static void SetObjectActive(GameObject obj, bool active, bool recursive)
	{
		if (obj == null)
			return;
		obj.active = active;
		if (recursive)
		{
			for (int i = 0; i < obj.transform.childCount; ++i)
				SetObjectActive(obj.transform.GetChild(i).gameObject, active, true);
		}
	}
	
	public static void SetAlphaColor(GameObject obj, float alpha)
	{
		SetAlphaColor(obj, alpha, false);
	}
	
	public static void SetAlphaColor(GameObject obj, float alpha, bool recursive)
	{
		if (obj == null)
			return;
		// An object without a renderer is skipped, but its children are still visited when
		// recursive. Reading material gives the renderer its own copy, so other users of the
		// shared material keep their alpha.
		if (obj.renderer)
		{
			Color color = obj.renderer.material.color;
			color.a = alpha;
			obj.renderer.material.color = color;
		}
		if (recursive)
		{
			for (int i = 0; i < obj.transform.childCount; ++i)
				SetAlphaColor(obj.transform.GetChild(i).gameObject, alpha, true);
		}
	}
	
	public static void DestroyObject(ref GameObject obj)
	{
		if (obj)
			Object.DestroyObject(obj);
		// Cleared even when the object was already gone, so the caller's reference never points at
		// it afterwards.
		obj = null;
	}
	
	//----------------------------------------------------------------------------
	// Logging
	//----------------------------------------------------------------------------
	
	public static void Assert(bool condition, string message)
	{
		// Only logs; execution continues past a failed assert.
		if (!condition)
			Debug.LogError("Assert failed: " + message);
	}
	
	public static void Log(string message)
	{
		Debug.Log(message);
	}
	
	public static void LogError(string message)
	{
		Debug.LogError(message);
	}
	
	//----------------------------------------------------------------------------
	// Formatting
	//----------------------------------------------------------------------------
	
	// m:ss, or h:mm:ss with showHours; padMinutes writes at least two minute digits.
	public static string FormatTime(int seconds, bool showHours, bool padMinutes)
	{
		if (seconds < 0)
			seconds = 0;
		int minutes = seconds / 60;
		string secs = (seconds % 60).ToString("00");
		if (showHours)
			return (minutes / 60) + ":" + (minutes % 60).ToString("00") + ":" + secs;
		return minutes.ToString(padMinutes ? "00" : "0") + ":" + secs;
	}
	
	// Groups the digits in threes: 12345 with "," gives "12,345".
	public static string FormatValue(int value, string separator)
	{
		// Widened to long before Abs so int.MinValue does not overflow, and the sign is put back
		// at the end. Example: for -1234567, separators go before digit positions 1 and 4, giving
		// -1,234,567.
		string digits = System.Math.Abs((long)value).ToString();
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < digits.Length; ++i)
		{
			if (i > 0 && (digits.Length - i) % 3 == 0)
				sb.Append(separator);
			sb.Append(digits[i]);
		}
		return (value < 0 ? "-" : "") + sb.ToString();
	}
	
	public static int SecondsToMinutes(float seconds)
	{
		// The cast truncates toward zero: 119.9 gives 1.
		return (int)(seconds / 60.0f);
	}
	
	//----------------------------------------------------------------------------
	// Mouse
	//----------------------------------------------------------------------------
	
	public static Vector3 MouseWorldPos
	{
		get { return GuiManager.Instance.MouseWorldPos; }
	}
	
	public static bool IsMousePressed()
	{
		return Input.GetMouseButton(0);
	}
	
	public static bool IsMouseButtonDown()
	{
		return Input.GetMouseButtonDown(0);
	}
	
	public static bool IsMouseButtonReleased()
	{
		return Input.GetMouseButtonUp(0);
	}
	
	public static bool IsMouseOverObject(GameObject obj)
	{
		// A null object gives false even when GuiManager reports no object under the mouse.
		return obj != null && GuiManager.Instance.MouseOverObject == obj;
	}
	
	// The in-play GUI is drawn by the engine's cameras; there is no separate GUI camera to set.
	public static void SetGUICamera(Camera cam)
	{
	}
	
	//----------------------------------------------------------------------------
	// Screen and device
	//----------------------------------------------------------------------------
	
	public static bool IsLandscape
	{
		get { return ScreenManager.Instance.IsLandscape; }
	}
	
	public static bool IsHDDisplay
	{
		get { return ScreenManager.IsHDDisplay; }
	}
	
	public static bool IsMobileDevice
	{
		// Only the iPhone player counts as mobile.
		get { return Application.platform == RuntimePlatform.IPhonePlayer; }
	}
	
	public static bool IsWebDevice
	{
		// Only the OS X web player counts as web.
		get { return Application.platform == RuntimePlatform.OSXWebPlayer; }
	}
}
