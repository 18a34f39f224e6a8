/*
 * Starts freestyle play at the inspector-set difficultyIndex when pressed, and removes itself from
 * demo builds.
 */
using UnityEngine;

public class FreestyleStone : PushButton
{
    public int difficultyIndex;

    public override void DoButtonAction()
    {
        MapSelector.Instance.SetFreestylePlay(difficultyIndex);
        GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress, 1.0f, AudioManager.AudioPriority.Normal);
        base.DoButtonAction();
    }

    public override void InitializeButtonState()
    {
        if (ApplicationState.Instance.IsDemoBuild)
        {
            // Unity defers the destroy to the end of the frame, so the base initialization below
            // still runs on demo builds.
            DestroyObject(this.gameObject);
        }
        base.InitializeButtonState();
    }
}
