/*
 * Store item that turns product ids into game effects. Visibility, activity and affordability are
 * worked out from current game state on every read. On a successful or restored purchase, a switch
 * applies the product's effect, deducts the price for in-game-currency items, then calls the base
 * handler. Cancels and failures show a notification dialog attached to whichever scene controller
 * exists.
 */
using System;
using UnityEngine;

public class JOMStoreItem : StoreItem
{
    /// <summary>
    /// NotifySuccessfulPurchase lowercases the incoming id before comparing, so these values must
    /// stay lowercase to match.
    /// </summary>
    public const string c_BombProductID = "bomb";
    public const string c_FireProductID = "fire";
    public const string c_HourglassProductID = "hourglass";
    public const string c_LightningProductID = "lightning";
    public const string c_PowerwheelProductID = "powerwheel";
    public const string c_UnlockGame = "unlock";
    public const string c_Buy1000 = "1000coins";
    public const string c_Buy15000 = "15000coins";
    public const string c_Buy5000 = "5000coins";
    public const string c_Buy10000 = "10000coins";
    public const string c_Buy25000 = "25000coins";
    public const string c_ToggleGod = "godmode";
    public const string c_UnlimitedTime = "unlimitedtime";

    public JOMStoreItem(int tab, string productID, string title, string description, string priceString, float price, int quantity, CurrencyType currency, bool active)
        : base(tab, productID, title, description, priceString, price, quantity, currency,active)
    { }

    public override bool IsActive
    {
        get
        {
            // For unlock and unlimitedtime the getter reads the GameState flag. A value given to
            // the setter is stored in base and does not change what these two report.
            if (ProductID == JOMStoreItem.c_UnlockGame)
                return GameState.IsPremium.Value;
            else if (ProductID == JOMStoreItem.c_UnlimitedTime)
                return GameState.IsUnlimitedTime.Value;
            else
                return base.IsActive;
        }
        set
        {
            base.IsActive = value;
        }
    }

    public override bool IsVisible
    {

        get
        {
            // Items already owned are hidden, and unlimited time also hides the hourglass. The
            // power wheel shows only while a DropController exists, and godmode only in
            // pre-release builds.
            if (ProductID == JOMStoreItem.c_UnlockGame && GameState.IsPremium.Value == true)
                return false;
            else if (ProductID == JOMStoreItem.c_UnlimitedTime && GameState.IsUnlimitedTime.Value == true)
                return false;
            else if (ProductID == JOMStoreItem.c_HourglassProductID && GameState.IsUnlimitedTime.Value == true)
                return false;
            else if (ProductID == JOMStoreItem.c_PowerwheelProductID && DropController.Instance == null)
                return false;
            else if (ProductID == JOMStoreItem.c_ToggleGod && ApplicationState.Instance.IsPreRelease == false)
                return false;
            else
                return base.IsVisible;
        }

    }

    public override bool CanPurchaseItem
    {
        get
        {
            // The price is truncated to int, so 1000.9 becomes 1000 and 1000 coins are enough. The
            // deduction after the switch uses the same cast.
            if (Currency == CurrencyType.InGameCurrency && GameState.Coins < (int)GetPrice)
                return false;

            return base.CanPurchaseItem;
        }
    }

    public override void NotifyRestoreItem()
    {
        // A restore reuses the purchase effect, so a restored in-game-currency item also has its
        // price deducted.
        NotifySuccessfulPurchase();

        base.NotifyRestoreItem();
    }

    public override void NotifySuccessfulPurchase()
    {
        // ToLower makes the match ignore case. An id matching no case gets no effect but still has
        // coins deducted and base notified.
        switch (ProductID.ToLower())
        {
            case c_BombProductID:
                // The snapshot is taken after the increment, so the level's record includes the
                // new power-up.
                GameState.PowerupBombs++;
                if (LevelState.Instance != null)
                {
                    LevelState.Instance.SnapshotPowerups();
                }
                break;
            case c_PowerwheelProductID:
                LevelState.Instance.PowerWheelCharges += 4;
                break;
            case c_LightningProductID:
                GameState.PowerupLightning++;
                if (LevelState.Instance != null)
                {
                    LevelState.Instance.SnapshotPowerups();
                }
                break;
            case c_HourglassProductID:
                GameState.PowerupHourglass++;
                if (LevelState.Instance != null)
                {
                    LevelState.Instance.SnapshotPowerups();
                }
                break;
            case c_FireProductID:
                GameState.PowerupFire++;
                if (LevelState.Instance != null)
                {
                    LevelState.Instance.SnapshotPowerups();
                }
                break;
            case c_Buy1000:
                GameState.Coins += 1000;
                break;
            case c_Buy5000:
                GameState.Coins += 5000;
                break;
            case c_Buy10000:
                GameState.Coins += 10000;
                break;
            case c_Buy15000:
                GameState.Coins += 15000;
                break;
            case c_Buy25000:
                GameState.Coins += 25000;
                break;
            case c_ToggleGod:
                // Toggling god mode clears the pause and reloads the current level so the change
                // takes effect.
                GameDB.Instance.IsGod = !GameDB.Instance.IsGod;
                Debug.Log("God mode: " + GameDB.Instance.IsGod);
                GameState.IsGamePaused = false;
                Application.LoadLevel(Application.loadedLevel);
                break;
            case c_UnlockGame:
                Debug.Log("Unlocking the game");
                GameState.IsPremium.Value = true;
                IsActive = false;
                break;
            case c_UnlimitedTime:
                Debug.Log("Unlocking the game");
                GameState.IsUnlimitedTime.Value = true;
                IsActive = false;
                // Unlimited time also adds 20 to the TimeShifter count.
                TimeShifter.Instance.Count += 20;
                break;
        }

        // Coins are deducted after the effect. A coin pack bought with in-game currency therefore
        // nets its amount minus its price.
        if (Currency == CurrencyType.InGameCurrency)
            GameState.Coins -= (int)GetPrice;

        base.NotifySuccessfulPurchase();
    }

    public GameObject GetParent()
    {
        // The map selector wins over the drop controller, and null is returned when neither
        // exists.
        if (MapSelector.Instance != null)
            return MapSelector.Instance.gameObject;
        else if (DropController.Instance != null)
            return DropController.Instance.gameCenterObject;

        return null;
    }

    public override void NotifyCancelPurchase(string error)
    {
        // The title key and the store's error text go to the dialog before the base handler runs.
        GameState.Instance.NotificationDialog("PurchaseCancelled", error, GetParent());
        base.NotifyCancelPurchase(error);
    }

    public override void NotifyFailPurchase(string error)
    {
        GameState.Instance.NotificationDialog("PurchaseFailed", error, GetParent());
        base.NotifyFailPurchase(error);
    }
}
