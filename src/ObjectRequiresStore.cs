using System;
using UnityEngine;

public class ObjectRequiresStore : MonoBehaviour
{
	/// <summary>
	/// Keeps the object only if the store supports at least one listed capability.
	/// </summary>
	private void Start()
	{
		bool flag = false;
		if (this.usesCaps != null)
		{
			for (int i = 0; i < this.usesCaps.Length; i++)
			{
				if (Store.Instance.CanSupportFeature(this.usesCaps[i]))
				{
					flag = true;
					break;
				}
			}
		}
		// A null or empty usesCaps array leaves flag false, so the object is always removed.
		if (!flag)
		{
			UnityEngine.Object.DestroyObject(base.gameObject);
		}
	}

	public Store.StoreCapabilities[] usesCaps;
}
