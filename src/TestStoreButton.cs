/*
 * A push button in a test store dialog that closes the dialog and tells RENVEVIATestStore.Instance
 * to end the current call with the outcome chosen by storeState. Restore buttons are enabled only
 * when the store reports RestoreIAP support.
 */
using UnityEngine;

public class TestStoreButton : PushButton
{
	public override void DoButtonAction()
	{
		// The dialog closes before the outcome is triggered, and base.DoButtonAction runs last.
		this.control.CloseDialog();
		if (this.storeState == TestStoreButton.State.Success)
		{
			RENVEVIATestStore.Instance.SucceedTheCall();
		}
		if (this.storeState == TestStoreButton.State.Restore)
		{
			RENVEVIATestStore.Instance.RestoreTheCall();
		}
		if (this.storeState == TestStoreButton.State.Fail)
		{
			RENVEVIATestStore.Instance.FailTheCall();
		}
		if (this.storeState == TestStoreButton.State.Cancel)
		{
			RENVEVIATestStore.Instance.CancelTheCall();
		}
		base.DoButtonAction();
	}

	public override void DoUpdateButtonState()
	{
		if (this.storeState == TestStoreButton.State.Restore)
		{
			// Only Restore buttons recompute their active state here; other states keep whatever
			// IsActive already holds.
			this.IsActive = Store.Instance.CanSupportFeature(Store.StoreCapabilities.RestoreIAP);
		}
		base.DoUpdateButtonState();
	}

	public TestStoreButton.State storeState;

	public DialogController control;

	public enum State
	{
		Success,
		Restore,
		Fail,
		Cancel
	}
}
