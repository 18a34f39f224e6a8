/*
 * Sets up the map's puzzle picture. Pieces not yet completed are hidden, pieces finished this
 * level get the highlight detail texture tinted yellow, and the rest get the plain detail texture
 * in white. Every piece gets the working image.
 */
using UnityEngine;

public class PuzzleMgrMap : MonoBehaviour
{
    public GameObject[] pieces;
    
    public Texture workingImage;
    public Texture finalImage;

    public Texture highlightImage;
    public Texture detailImage;

    public void SetupPuzzleImage()
    {
        for (int i = 0; i < pieces.Length; i++)
        {
            if (!GameDB.Instance.IsPuzzlePieceDoneCompleted(i))
            {
                pieces[i].gameObject.active = false;
            }
            else if (GameDB.Instance.IsPuzzlePieceDoneThisLevel(i + 1))
            {
                pieces[i].gameObject.renderer.material.SetTexture("_Detail", highlightImage);
                pieces[i].gameObject.renderer.material.color = Color.yellow;
            }
            else
            {
                pieces[i].gameObject.renderer.material.SetTexture("_Detail", detailImage);
                pieces[i].gameObject.renderer.material.color = Color.white;
            }
            pieces[i].gameObject.renderer.material.mainTexture = workingImage;
        }

    }
}
