/*
 * A dialog with DialogController's animation and modal handling that also sets its title and
 * description labels from text IDs, skipping unassigned labels.
 */
using UnityEngine;

public class NotificationDialogController : DialogController {
    public LocalizeText titleText;
    public LocalizeText description;
    public void SetNotification(string titleID, string descriptionID) {
        if (titleText) {
            titleText.SetTextID(titleID);
        }
        if (description) {
            description.SetTextID(descriptionID);
        }
    }

}
