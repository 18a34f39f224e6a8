/*
 * Presents one StoreItem as a shop button. At initialization it picks the product icon, cost icon,
 * title and price text from the item. On each state update it refreshes owned powerup counts and
 * enables the button only while the item can be bought. A press closes the owning dialog for IAP
 * items and then buys the item if it is purchasable. The item field must be assigned, because
 * every method reads it without a check.
 */
using System;
using UnityEngine;

public class StoreButton : PushButton
{
    public DialogController controller;
    public StoreItem item;
    public GameObject productIcon;
    public GameObject costIcon;
    public LocalizeText titleText;
    public CCText costText;
    public CCText itemCount;
    public Material bombMaterial;
    public Material hourglassMaterial;
    public Material lightningMaterial;
    public Material fireMaterial;
    public Material powerWheelMaterial;
    public Material inGameCoinMaterial;
    public Material godModeMaterial;
    public Material coin1000Material;
    public Material coin2000Material;
    public Material coin5000Material;
    public Material coin10000Material;
    public Material coin25000Material;
    public Material unlockMaterial;
    public Material unlimitedTime;

    public override void DoButtonAction()
    {
        // The dialog closes for IAP items even when the purchase below is then refused.
        if (controller != null && item.Currency == StoreItem.CurrencyType.IAP)
            controller.CloseDialog();
        Debug.Log("Try to purchase item: " + item.ProductID);
        // The buy sound and the purchase happen only when CanPurchaseItem holds; otherwise the
        // press just logs and defers to the base button.
        if (item.CanPurchaseItem)
        {
            GameAudio.PlaySoundEffect(GameAudio.SoundEffect.BuyItem, 1.0f, AudioManager.AudioPriority.High);
            item.PurchaseItem();
        }
        base.DoButtonAction();
    }

    public override void DoUpdateButtonState()
    {
        // Cleared first so that items without a count, such as coin packs, show no text.
        itemCount.Text = String.Empty;
        switch (item.ProductID)
        {
            case "bomb":
                itemCount.Text = "x" + GameState.PowerupBombs;
                break;
            case "lightning":
                itemCount.Text = "x" + GameState.PowerupLightning;
                break;
            case "fire":
                itemCount.Text = "x" + GameState.PowerupFire;
                break;
            case "hourglass":
                itemCount.Text = "x" + GameState.PowerupHourglass;
                break;
        }

        // Update the button state.
        IsActive = item.CanPurchaseItem;

        base.DoUpdateButtonState();
    }

    public override void InitializeButtonState() 
    {
        itemCount.Text = String.Empty;
        // A ProductID not listed here leaves the icon's material as set in the scene.
        switch (item.ProductID)
        {
            case "unlock":
                productIcon.renderer.material = unlockMaterial;
                break;
            case "bomb":
                productIcon.renderer.material = bombMaterial;
                // Only bomb, lightning, fire and hourglass show an owned count, matching
                // DoUpdateButtonState.
                itemCount.Text = "x" + GameState.PowerupBombs;
                break;
            case "lightning":
                productIcon.renderer.material = lightningMaterial;
                itemCount.Text = "x" + GameState.PowerupLightning;
                break;
            case "fire":
                productIcon.renderer.material = fireMaterial;
                itemCount.Text = "x" + GameState.PowerupFire;
                break;
            case "hourglass":
                productIcon.renderer.material = hourglassMaterial;
                itemCount.Text = "x" + GameState.PowerupHourglass;
                break;
            case "powerwheel":
                productIcon.renderer.material = powerWheelMaterial;
                break;
            case "1000coins":
                productIcon.renderer.material = coin1000Material;
                break;
            case "5000coins":
                productIcon.renderer.material = coin2000Material;
                break;
            case "10000coins":
                productIcon.renderer.material = coin5000Material;
                break;
            case "15000coins":
                productIcon.renderer.material = coin10000Material;
                break;
            case "25000coins":
                productIcon.renderer.material = coin25000Material;
                break;
            case "godmode":
                productIcon.renderer.material = godModeMaterial;
                break;
            case "unlimitedtime":
                productIcon.renderer.material = unlimitedTime;
                break;
        }

        // Currency types other than IAP and in-game currency leave the cost icon as it is.
        if (item.Currency == StoreItem.CurrencyType.IAP)
        {
            // IAP items show no coin icon, so the price text stands alone.
            costIcon.active = false;
        }
        if (item.Currency == StoreItem.CurrencyType.InGameCurrency)
            costIcon.renderer.material = inGameCoinMaterial;
        titleText.SetTextID(item.Title);

        costText.Text = item.GetPriceString;
        // A price approximately equal to zero replaces the store's price string with the localized
        // "Free" text.
        if (Mathf.Approximately(item.GetPrice, 0f))
            costText.Text = Localize.GetString("Free");

        // Update the button state.
        IsActive = item.CanPurchaseItem;
      
        base.InitializeButtonState();

    }
}
