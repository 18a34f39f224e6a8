/*
 * Shows an achievement banner. BeginShowAchievement sets the title text, plays a sound and, for
 * progressive achievements, sets the icon material. Update drives the banner through sliding in
 * over 0.5 s, holding for 2 s and sliding back out over 0.5 s, then destroys the object.
 */
using UnityEngine;

public class ShowAchievement : MonoBehaviour
{
    public LocalizeText text;
    public GameObject sprite;

    Timers.LerpVector slide = new Timers.LerpVector(new Vector3(0f, -19f, -2f), new Vector3(0f, -15f, -2f), 0.5f);

    public void BeginShowAchievement(AchievementItem item)
    {
        text.textID = item.awardedTitle;
        text.RebuildText();
        GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ShowAchievement, 1f, AudioManager.AudioPriority.High);

        if (item as AchievementItemProgressive != null)
        {
            sprite.renderer.material = (item as AchievementItemProgressive).GetAchievementImage(AchievementItemProgressive.ImageType.Icon);
        }
    }

	void Start()
	{
        slide.StartTimer(0.5f, Timers.State.In);
	}

	void Update()
	{
        if (slide.IsDoneWithState(Timers.State.In))
        {
            slide.StartTimer(2f, Timers.State.Pause);
        }
        if (slide.IsDoneWithState(Timers.State.Pause))
        {
            slide.SetTimerDirection(Timers.TimeDirection.Reverse);
            slide.StartTimer(0.5f, Timers.State.Out);
        }
        if (slide.IsDoneWithState(Timers.State.Out))
        {
            DestroyObject(this.gameObject);
        }

        // Position is written only while sliding, so during the hold the banner stays where the
        // slide-in left it.
        if (slide.TimerState == Timers.State.In || slide.TimerState == Timers.State.Out)
            this.gameObject.transform.localPosition = slide.Position;
	}
}
