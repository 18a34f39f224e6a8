/*
 * Supplies world positions for the power wheel and the four powerup anchor objects through a
 * single shared instance, each position copied from its anchor and moved one unit down the z axis.
 */
using UnityEngine;

public class PowerArea : MonoBehaviour
{
	// anchor to power meter object
	public GameObject powerAreaObject;
	
	public GameObject hourglassObject;
	public GameObject fireObject;
	public GameObject bombObject;
	public GameObject lightningObject;
	
	// singleton stuffs
	static PowerArea s_PowerArea = null;
	
	/// <summary>
	/// Returns null until a PowerArea has run Awake.
	/// </summary>
	public static PowerArea Instance
	{
		get
		{
			return s_PowerArea;
		}
	}
	
	public Vector3 HourglassPosition
	{
		get
		{
			Vector3 pos = hourglassObject.transform.position;
			pos.z -= 1.0f;
			return pos;
		}
	}
	
	public Vector3 FirePosition
	{
		get
		{
			Vector3 pos = fireObject.transform.position;
			pos.z -= 1.0f;
			return pos;
		}
	}
	
	public Vector3 LightningPosition
	{
		get
		{
			Vector3 pos = lightningObject.transform.position;
			pos.z -= 1.0f;
			return pos;
		}
	}
	
	public Vector3 BombPosition
	{
		get
		{
			Vector3 pos = bombObject.transform.position;
			pos.z -= 1.0f;
			return pos;
		}
	}
	
	public Vector3 PowerWheelPosition
	{
		get
		{
			Vector3 pos = powerAreaObject.transform.position;
			pos.z -= 1.0f;
			return pos;
		}
	}
	
	// Use this for initialization
	void Awake ()
	{
		// Assigned in Awake so other components can read Instance from their Start; a later
		// PowerArea replaces it.
		s_PowerArea = this;
	}
}
