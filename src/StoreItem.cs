/// <summary>
/// Holds one store entry's listing data and purchase state. IAP and Promotional purchases are
/// handed to Store.Instance, while other currencies call NotifySuccessfulPurchase directly. The
/// empty Notify methods are hooks for subclasses to react to purchase, restore, failure and cancel
/// outcomes. CanPurchaseItem decides availability from the store's capabilities, IAP validation and
/// the remaining quantity.
/// </summary>
public class StoreItem
{
	public StoreItem(int tab, string productID, string title, string description, string priceString, float price, int quantity, StoreItem.CurrencyType currency, bool active)
	{
		this.tab = tab;
		this.productID = productID;
		this.title = title;
		this.description = description;
		this.price = price;
		if (priceString != null)
		{
			this.priceString = priceString;
		}
		else if (price == (float)((int)price))
		{
			this.priceString = ((int)price).ToString();
		}
		else
		{
			this.priceString = price.ToString();
		}
		this.quantity = quantity;
		this.currency = currency;
		this.active = active;
	}

	public virtual void PurchaseItem()
	{
		Utils.Assert(this.IsActive, "Purchasing an item that is marked inactive");
		// Only IAP and Promotional items go through Store.Instance; every other currency,
		// including None, counts as bought at once.
		if (this.Currency == StoreItem.CurrencyType.IAP || this.Currency == StoreItem.CurrencyType.Promotional)
		{
			Store.Instance.PurchaseItem(this);
		}
		else
		{
			this.NotifySuccessfulPurchase();
		}
	}

	public virtual bool IsVisible
	{
		get
		{
			return true;
		}
	}

	public virtual bool CanPurchaseItem
	{
		get
		{
			if (this.Currency == StoreItem.CurrencyType.IAP || this.Currency == StoreItem.CurrencyType.Promotional)
			{
				// Promotional items need PromotionalCurrency support and IAP items need
				// InAppPurchases support.
				bool flag = Store.Instance.CanSupportFeature((this.Currency != StoreItem.CurrencyType.IAP) ? Store.StoreCapabilities.PromotionalCurrency : Store.StoreCapabilities.InAppPurchases);
				if (!flag)
				{
					return false;
				}
				// Only IAP items can be blocked here, because Validated already reports true for
				// every other currency.
				if (this.Currency == StoreItem.CurrencyType.IAP && !this.Validated)
				{
					return false;
				}
			}
			// A quantity of zero or below makes the item unpurchasable whatever its currency.
			return this.Quantity > 0;
		}
	}

	public int Tab
	{
		get
		{
			return this.tab;
		}
		set
		{
			this.tab = value;
		}
	}

	public virtual bool IsActive
	{
		get
		{
			return this.active;
		}
		set
		{
			this.active = value;
		}
	}

	public virtual string PlatformSKU
	{
		get
		{
			return this.platformSKU;
		}
		set
		{
			this.platformSKU = value;
		}
	}

	public virtual bool Validated
	{
		get
		{
			// Non-IAP items always read as validated whatever was set, so the setter only has an
			// effect for IAP items.
			return this.currency != StoreItem.CurrencyType.IAP || this.validated;
		}
		set
		{
			this.validated = value;
		}
	}

	public virtual int Quantity
	{
		get
		{
			return this.quantity;
		}
		set
		{
			this.quantity = value;
		}
	}

	public virtual float GetPrice
	{
		get
		{
			return this.price;
		}
		set
		{
			this.price = value;
		}
	}

	public virtual string GetPriceString
	{
		get
		{
			return this.priceString;
		}
		set
		{
			this.priceString = value;
		}
	}

	public StoreItem.CurrencyType Currency
	{
		get
		{
			return this.currency;
		}
		set
		{
			this.currency = value;
		}
	}

	public virtual string Title
	{
		get
		{
			return this.title;
		}
	}

	public string ProductID
	{
		get
		{
			return this.productID;
		}
	}

	public virtual string Description
	{
		get
		{
			return this.description;
		}
	}

	public virtual void NotifyRestoreItem()
	{
	}

	public virtual void NotifySuccessfulPurchase()
	{
	}

	public virtual void NotifyFailPurchase(string error)
	{
	}

	public virtual void NotifyCancelPurchase(string error)
	{
	}

	private int tab;

	private float price;

	private int quantity;

	private string description;

	private bool validated;

	private StoreItem.CurrencyType currency;

	/// <summary>
	/// The constructor replaces this default on every path, so it is never seen after construction.
	/// </summary>
	private string priceString = "$0.00";

	private string title = "unknown";

	private string productID = string.Empty;

	private string platformSKU = string.Empty;

	private bool active = true;

	public enum CurrencyType
	{
		None,
		IAP,
		InGameCurrency,
		Promotional,
		PremiumCurrency
	}
}
