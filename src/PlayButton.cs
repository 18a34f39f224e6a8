/*
 * On press, sends the player to the first story page while GameDB's ShowFirstStoryPage flag is
 * set, and otherwise straight to the first map.
 */
using UnityEngine;

public class PlayButton : PushButton
{
    public override void DoButtonAction()
    {
        GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress, 1.0f, AudioManager.AudioPriority.High);
        if (GameDB.Instance.ShowFirstStoryPage)
        {
            LevelLoader.LoadFirstStoryPage();
        }
        else
        {
            LevelLoader.LoadMap1();
        }
        base.DoButtonAction();
    }
}
