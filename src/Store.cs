using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------------------------------------
// Store
//
// The game's catalogue. Items paid with coins are granted at once by the item;
// in-app and promotional purchases, and restores, go to the platform store, whose
// answer comes back through the item's Notify calls. While the platform store is
// the test store, its dialog (testStoreDialog) is shown for the answer.
//
//---------------------------------------------------------------------------------

public class Store : MonoBehaviour
{
	public enum StoreCapabilities
	{
		IAP,
		RestoreIAP,
		InAppPurchases,
		PromotionalCurrency
	}
	
	public GameObject testStoreDialog;
	
	static Store s_Instance;
	List<StoreItem> items = new List<StoreItem>();
	
	public static Store Instance
	{
		get
		{
			if (!s_Instance)
				s_Instance = FindObjectOfType(typeof(Store)) as Store;
			return s_Instance;
		}
	}
	
	void Awake()
	{
		if (!s_Instance)
			s_Instance = this;
	}
	
	public bool CanSupportFeature(StoreCapabilities cap)
	{
		return RENVEVIATestStore.Instance.CanSupportFeature(cap);
	}
	
	//----------------------------------------------------------------------------
	// Catalogue
	//----------------------------------------------------------------------------
	
	public void AddStoreItem(StoreItem item)
	{
		items.Add(item);
	}
	
	// Null when no item has that product id.
	public StoreItem FindStoreItem(string id)
	{
		foreach (StoreItem item in items)
		{
			if (item.ProductID == id)
				return item;
		}
		return null;
	}
	
	public StoreItem[] GetAllStoreItems()
	{
		return items.ToArray();
	}
	
	public int StoreItemCount
	{
		get { return items.Count; }
	}
	
	//----------------------------------------------------------------------------
	// Platform store
	//----------------------------------------------------------------------------
	
	// Marks the in-app items the platform store knows as valid to buy.
	public void ValidateStore()
	{
		foreach (StoreItem item in items)
		{
			if (item.Currency == StoreItem.CurrencyType.IAP)
				item.Validated = RENVEVIATestStore.Instance.IsKnownProduct(item.ProductID);
		}
	}
	
	public void PurchaseItem(StoreItem item)
	{
		RENVEVIATestStore.Instance.Purchase(item);
		ShowTestStoreDialog();
	}
	
	public void RestorePurchases()
	{
		RENVEVIATestStore.Instance.Restore(items);
		ShowTestStoreDialog();
	}
	
	void ShowTestStoreDialog()
	{
		if (testStoreDialog)
			Instantiate(testStoreDialog);
	}
}
