/*
 * Places a gallery strip along x at offsetSize times index. SetIndex either snaps it there at once
 * or starts a half-second slide from its current x, which Update then plays out.
 */
using UnityEngine;

public class GallerySlider : MonoBehaviour
{
    public int index;
    public float offsetSize = 51f;

    float startAnimationTime;
    bool animate;
    float xPos;

    void Start()
    {
    }

    public void SetIndex(int nextIndex, bool animateGallery)
    {
        index = nextIndex;

        if (!animateGallery)
        {
            // A snap ends any slide still running.
            animate = false;
            Vector3 v = transform.position;
            v.x = offsetSize * index;
            transform.position = v;
        }
        else
        {
            startAnimationTime = Time.timeSinceLevelLoad;
            animate = true;
            // The slide starts from wherever the object is now, even partway through an earlier
            // slide.
            xPos = transform.position.x;
        }
    }

    public int GetIndex()
    {
        return index;
    }

    void Update()
    {
        if (!animate)
            return;

        // A slide lasts 0.5 seconds; for example, 0.25 s in, t is 0.5 and x is halfway from xPos
        // to the target.
        float t = (Time.timeSinceLevelLoad - startAnimationTime) / 0.5f;
        if (t >= 1f)
        {
            t = 1f;
            animate = false;
        }

        Vector3 v = transform.position;
        v.x = Mathf.Lerp(xPos, offsetSize * index, t);
        transform.position = v;
    }
}
