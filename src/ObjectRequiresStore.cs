using System;
using UnityEngine;

public class ObjectRequiresStore : MonoBehaviour
{
	/// <summary>
	/// Keeps the object only if the store supports at least one listed capability.
	/// </summary>
	private void Start()
	{
		bool supported = false;
		if (usesCaps != null)
		{
			for (int i = 0; i < usesCaps.Length; i++)
			{
				if (Store.Instance.CanSupportFeature(usesCaps[i]))
				{
					supported = true;
					break;
				}
			}
		}
		// A null or empty usesCaps array leaves supported false, so the object is always removed.
		if (!supported)
		{
			DestroyObject(gameObject);
		}
	}

	public Store.StoreCapabilities[] usesCaps;
}
