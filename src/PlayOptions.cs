/*
 * Opens the options screen by instantiating the mobile or desktop prefab as a child of
 * optionsParent at the origin.
 */
using UnityEngine;

public class PlayOptions : PushButton
{
    public GameObject optionsPrefab;
    public GameObject mobileOptionsPrefab;
    public GameObject optionsParent;

    public override void DoButtonAction()
    {
        GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress, 1.0f, AudioManager.AudioPriority.High);
        // If the prefab for the current platform is unassigned, a press only plays the sound; each
        // press with a prefab spawns a new copy.
        if (Utils.IsMobileDevice)
        {
            if (mobileOptionsPrefab)
            {
                Utils.InstantiateAsChild(mobileOptionsPrefab, Vector3.zero, optionsParent);
            }
        }
        else
        {
            if (optionsPrefab)
            {
                Utils.InstantiateAsChild(optionsPrefab, Vector3.zero, optionsParent);
            }
        }
        base.DoButtonAction();
    }
}
