/*
 * Clears the first-story-page flag before loading the first map, so PlayButton skips the story
 * page after this.
 */
using UnityEngine;

public class PlayButtonStoryPage : PushButton
{
    public override void DoButtonAction()
    {
        GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress, 1.0f, AudioManager.AudioPriority.High);
        GameDB.Instance.ShowFirstStoryPage = false;
        LevelLoader.LoadMap1();
        base.DoButtonAction();
    }
}
