/*
 * Binds a slider to AudioManager's sound-effect volume, reading the volume at start and writing
 * each percentage change before the base update.
 */
using UnityEngine;

public class SoundEffectSlider : SliderBar
{
    private void Start()
    {
        Percentage = AudioManager.Instance.SoundFXVolume;
    }

    public override void PercentUpdate(float update)
    {
        AudioManager.Instance.SoundFXVolume = update;
        base.PercentUpdate(update);
    }
}
