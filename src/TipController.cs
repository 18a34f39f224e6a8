/*
 * Picks a localized tip for the current level and shows it in the frame that fits its line count.
 * If the tip's icon setting doesn't match this instance's withIcon, the object destroys itself
 * instead. The tip key starts as tip plus the absolute level index, follows aliases and falls back
 * to dropstart. An icon key decides whether the icon or the plain instance shows the tip, and it
 * picks the sprite material. Free-style play and non-mobile input then swap in other keys before
 * the text is set.
 */
using UnityEngine;

public class TipController : MonoBehaviour
{
    public GameObject oneLineObject;
    public GameObject twoLineObject;
    public GameObject threeLineObject;
    public GameObject fourLineObject;
    public GameObject fiveLineObject;

    public LocalizeText textObj;

    public bool withIcon;
    public GameObject spriteImage;
    public Material powerWheel;
    public Material fireButton;
    public Material bombButton;
    public Material lightningButton;
    public Material hourglassButton;

    void Start()
    {
        string tipName = "tip" + GameDB.Instance.CurrentLevelIndexAbsolute;
        string levelText = "Tip is missing";
        int count = 0;

        
        // A tip's text may itself be another key: while HasString accepts the looked-up text, it
        // is followed. The cap of 100 steps stops a cycle from looping forever.
        while(Localize.HasString(tipName) && count < 100)
        {
            count++;
            levelText = Localize.GetString(tipName);
            if (Localize.HasString(levelText, string.Empty))
            {
                tipName = levelText;
            }
            else
            {
                break;
            }
        }

        // A level with no tip key falls back to dropstart.
        if (!Localize.HasString(tipName))
            tipName = "dropstart";

        // Normally the icon instance shows only tips that have an icon key, and the plain instance
        // shows only tips without one.
        bool showObject = false;
        if (Localize.HasString(tipName + "icon"))
        {
            showObject = withIcon;
            if (withIcon)
            {
                string icon = Localize.GetString(tipName + "icon").ToLower();
                switch (icon)
                {
                    case "powerwheel": spriteImage.renderer.material = powerWheel; break;
                    case "fire": spriteImage.renderer.material = fireButton; break;
                    case "lightning": spriteImage.renderer.material = lightningButton; break;
                    case "bomb": spriteImage.renderer.material = bombButton; break;
                    case "hourglass":
                        // In free-to-play with unlimited time, the icon instance hides hourglass
                        // tips.
                        if (ApplicationState.Instance.IsFreeToPlay && GameState.IsUnlimitedTime.Value)
                        {
                            showObject = false;
                        }
                        else
                        {
                            spriteImage.renderer.material = hourglassButton;
                        }
                        break;
                }
            }
            else
            {
                // In that same case, the plain instance shows dropstart instead.
                if (ApplicationState.Instance.IsFreeToPlay && GameState.IsUnlimitedTime.Value)
                {
                    string icon = Localize.GetString(tipName + "icon").ToLower();
                    if (icon == "hourglass")
                    {
                        showObject = true;
                        tipName = "dropstart";
                    }
                }
            }
        }
        else
        {
            showObject = !withIcon;
        }

        if (!showObject)
        {
            DestroyObject(gameObject);
            return;
        }

        // Free-style play replaces the key after the show or hide decision, so any surviving
        // instance shows this tip.
        if (GameDB.Instance.IsFreeStylePlay)
            tipName = "tipracetheclock";

        if (!Utils.IsMobileDevice)
        {
            // On non-mobile devices, a mouse variant of the key is used when one exists.
            if (Localize.HasString(tipName + "mouse"))
            {
                tipName += "mouse";
            }
        }

        textObj.SetTextID(tipName, null);

        // All frames are hidden first, so a line count outside one to five leaves none shown.
        oneLineObject.active = false;
        twoLineObject.active = false;
        threeLineObject.active = false;
        fourLineObject.active = false;
        fiveLineObject.active = false;

        if (textObj.LineCount == 1)
        {
            oneLineObject.active = true;
        }
        if (textObj.LineCount == 2)
        {
            twoLineObject.active = true;
        }
        if (textObj.LineCount == 3)
        {
            threeLineObject.active = true;
        }
        if (textObj.LineCount == 4)
        {
            fourLineObject.active = true;
        }
        if (textObj.LineCount == 5)
        {
            fiveLineObject.active = true;
        }
    }

}
