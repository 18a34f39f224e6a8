/*
 * Gives render-target sizes as fractions of the screen, using integer division. At 1024x768 the
 * default is 256x192, Store is 512x384, and Sideboard and Fullscreen are both 256x256.
 */
using UnityEngine;

public class JOMRenderTargetManager : RenderTargetManager
{
    public override Vector2 RenderTargetSize(RenderTargetType rt)
    {
        Vector2 size = new Vector2(Screen.width / 4, Screen.height / 4);

        switch (rt)
        {
            case RenderTargetType.Store:
                size = new Vector2(Screen.width / 2, Screen.height / 2);
                break;
            case RenderTargetType.Sideboard:
                size = new Vector2(Screen.width / 4, Screen.height / 3);
                break;
            case RenderTargetType.Fullscreen:
                size = new Vector2(Screen.width / 4, Screen.height / 3);
                break;
        }

        return size;
    }
}
