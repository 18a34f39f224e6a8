/*
 * Supplies a Heap with ball objects and reads its used list back as BallDescriptors. CreateItem
 * instantiates ballObject inactive, numbers it, and in the editor groups it under
 * editorBallParent. Alloc, UsedBallList and EnumerateUsedBalls cast heap elements back to
 * BallDescriptor.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallHeap : Heap
{
    public delegate void EnumBalls(BallDescriptor desc);

    public GameObject ballObject;

    public GameObject editorBallParent;

    /// <summary>
    /// The next BallIndex, raised once per created ball.
    /// </summary>
    private int index = 0;

    public override object CreateItem()
    {
        var gob = Object.Instantiate(ballObject, Vector3.zero, Quaternion.identity) as GameObject;
        // Returns null when the instance is not a GameObject.
        if (!gob) return null;

        if (Application.isEditor && editorBallParent)
        {
            gob.transform.parent = editorBallParent.transform;
        }

        var ball = gob.GetComponent(typeof (BallDescriptor)) as BallDescriptor;
        // The index is read before the increment and the name after it, so the first ball has
        // BallIndex 0 and the name "Inactive ball: 1".
        ball.BallIndex = index;
        index++;
        gob.name = "Inactive ball: " + index;
        gob.active = false;
        return ball;
    }

    /// <summary>
    /// The new modifier hides the base Alloc, so calls made through a Heap reference get the base
    /// version.
    /// </summary>
    public new BallDescriptor Alloc()
    {
        return base.Alloc() as BallDescriptor;
    }

    public int GetNumUsedBalls()
    {
        return UsedList.Count;
    }

    public BallDescriptor[] UsedBallList
    {
        get
        {
            // The result is a snapshot; entries that are not HeapElements stay null, so indices
            // line up with the used list.
            List.Element[] items = UsedList.GetElementArray();

            var arr = new BallDescriptor[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                Heap.HeapElement item = items[i] as Heap.HeapElement;
                if (item == null) continue;
                arr[i] = item.data as BallDescriptor;
            }
            return arr;
        }
    }

    public void EnumerateUsedBalls(EnumBalls callback)
    {
        // Returns without any callback when enumeration cannot start, and skips elements whose
        // data is not a live BallDescriptor.
        if (!UsedList.ResetEnumeration()) return;
        while (UsedList.NextEnumeration())
        {
            Heap.HeapElement element = UsedList.GetCurrentEnumeration() as Heap.HeapElement;
            if (element == null)
                continue;
            BallDescriptor ball = element.data as BallDescriptor;
            if (ball)
                callback(ball);
        }
    }
}
