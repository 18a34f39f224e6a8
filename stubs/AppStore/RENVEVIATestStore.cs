// A stand-in for the platform app store, which is not here. It supports in-app purchases and
// restores and holds the pending call until the test store dialog (TestStoreButton) answers it.
// It answers unpaid: a success or a restore comes back as a failure. Only a test's own call to
// AnswerPaid makes it answer paid.
using System.Collections.Generic;

public class RENVEVIATestStore
{
	static RENVEVIATestStore s_Instance;
	bool answerPaid;
	bool unavailable;
	bool restoring;
	List<StoreItem> pending = new List<StoreItem>();
	List<string> sold = new List<string>();
	
	public static RENVEVIATestStore Instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = new RENVEVIATestStore();
			return s_Instance;
		}
	}
	
	/// <summary>For tests only: answer the calls as paid.</summary>
	public void AnswerPaid(bool paid)
	{
		answerPaid = paid;
	}
	
	/// <summary>For tests only: a device without the app store supports none of its features.</summary>
	public void SetAvailable(bool available)
	{
		unavailable = !available;
	}
	
	public bool CanSupportFeature(Store.StoreCapabilities cap)
	{
		return !unavailable && cap != Store.StoreCapabilities.PromotionalCurrency;
	}
	
	public bool IsKnownProduct(string productID)
	{
		return productID.Length > 0;
	}
	
	public void Purchase(StoreItem item)
	{
		pending = new List<StoreItem>();
		pending.Add(item);
		restoring = false;
	}
	
	// A restore gives back the in-app items sold before.
	public void Restore(IEnumerable<StoreItem> catalogue)
	{
		pending = new List<StoreItem>();
		foreach (StoreItem item in catalogue)
		{
			if (item.Currency == StoreItem.CurrencyType.IAP)
				pending.Add(item);
		}
		restoring = true;
	}
	
	public void SucceedTheCall()
	{
		if (restoring)
		{
			RestoreTheCall();
			return;
		}
		if (!answerPaid)
		{
			FailTheCall();
			return;
		}
		foreach (StoreItem item in TakePending())
		{
			sold.Add(item.ProductID);
			item.NotifySuccessfulPurchase();
		}
	}
	
	public void RestoreTheCall()
	{
		if (!answerPaid)
		{
			FailTheCall();
			return;
		}
		foreach (StoreItem item in TakePending())
		{
			if (sold.Contains(item.ProductID))
				item.NotifyRestoreItem();
		}
	}
	
	// One notification for the call, on its first item.
	public void FailTheCall()
	{
		List<StoreItem> items = TakePending();
		if (items.Count > 0)
			items[0].NotifyFailPurchase("PaymentDeclined");
	}
	
	public void CancelTheCall()
	{
		List<StoreItem> items = TakePending();
		if (items.Count > 0)
			items[0].NotifyCancelPurchase("PaymentCancelled");
	}
	
	List<StoreItem> TakePending()
	{
		List<StoreItem> items = pending;
		pending = new List<StoreItem>();
		return items;
	}
}
