/*
 * Loads the level chosen in MapSelector when pressed.
 */
using UnityEngine;

public class PlayButtonMap : PushButton
{
    public override void DoButtonAction()
    {
        GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress, 1.0f, AudioManager.AudioPriority.High);
        MapSelector.Instance.LoadSelectedLevel();
        base.DoButtonAction();
    }

    public override void DoUpdateButtonState()
    {
        // Re-evaluated on every update, so the button stays inactive for as long as the selector
        // shows its upsell image.
        Active = !MapSelector.Instance.IsUpsellImage;

        MaterialChange();

        base.DoUpdateButtonState();
    }
}
