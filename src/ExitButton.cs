/*
 * Quits the application when pressed, after playing the press sound at high priority;
 * initialization only defers to the base button.
 */
using UnityEngine;

public class ExitButton : PushButton
{
    public override void DoButtonAction()
    {
        GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress, 1.0f, AudioManager.AudioPriority.High);
        Application.Quit();
        base.DoButtonAction();
    }

    public override void InitializeButtonState()
    {
        base.InitializeButtonState();
    }

}
