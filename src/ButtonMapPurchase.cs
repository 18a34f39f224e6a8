/*
 * Drives a purchase-screen button whose inspector-set buttonState picks one of three actions: buy
 * the "unlock" store item, return to the main menu, or restore purchases. Restore falls back to
 * buying "unlock" when the store lacks restore support, and its label is switched to match at
 * initialization. On each state update the button loads the first map once premium is unlocked, so
 * a completed buy or restore moves the player on.
 */
using UnityEngine;

public class ButtonMapPurchase : PushButton
{
	public enum State

    {
        Buy,
        MainMenu,
        Restore
    }

    public State buttonState = State.Buy;
    public LocalizeText text;
    public override void DoButtonAction()
    {
        GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress, 1.0f, AudioManager.AudioPriority.High);
        if (buttonState == State.Buy)
        {
            StoreItem si = Store.Instance.FindStoreItem("unlock");
            Utils.Assert(si != null, "Unable to locate the store item needed to unlock the game");
            if (si == null)
                return;

            si.PurchaseItem();
            return;
        }

        // Unlike the Buy and Restore branches, this one has no return, so MainMenu is the only
        // state that reaches base.DoButtonAction.
        if (buttonState == State.MainMenu)
        {
            LevelLoader.LoadMainMenu();
        }

        if (buttonState == State.Restore)
        {
            if (Store.Instance.CanSupportFeature(Store.StoreCapabilities.RestoreIAP))
            {
                Store.Instance.RestorePurchases();
            }
            else
            {
                StoreItem si = Store.Instance.FindStoreItem("unlock");
                Utils.Assert(si != null, "Unable to locate the store item needed to unlock the game");
                if (si == null)
                    return;

                si.PurchaseItem();
            }
            return;
        }
        base.DoButtonAction();
    }

    public override void InitializeButtonState()
    {
        if (buttonState == State.Restore && !Store.Instance.CanSupportFeature(Store.StoreCapabilities.RestoreIAP))
        {
            text.SetTextID("restorebuypurchase");
        }
        else if (buttonState == State.Restore)
        {
            text.SetTextID("restorepurchase");
        }
        
        base.InitializeButtonState();
    }
    public override void DoUpdateButtonState()
    {
        // Determine is premium is unlocked.
        if (GameState.IsPremium.Value)
        {
            // Runs on every state update while premium holds, not only after a press.
            LevelLoader.LoadMap1();
        }
        base.DoUpdateButtonState();
    }
}
