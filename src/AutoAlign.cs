/*
 * Lays out a list of GameObjects in a row, a column or a wrapping grid, sized by each object's
 * renderer bounds including its children, and anchored to a chosen object. AlignItems filters the
 * list into activeObjects and runs LayoutObjects once without moving anything, to measure the
 * total size and the pivots' offset from their bounds edges. It then shifts the start point by the
 * anchors and that offset, runs LayoutObjects again to place the objects, and records
 * LayoutBounds. Because of ExecuteInEditMode, Update repeats this every frame in the editor as
 * well as in play.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class AutoAlign : MonoBehaviour
{
    public enum Alignment
    {
        Horizontal = 0,
        VerticalUp = 1,
        VerticalDown = 2,
        BoxDown = 3,
        BoxUp = 4,
    }
    
    public enum Spacing
    {
        FixedWidth = 0,
        FixedSpacing = 1,
    }
    
    public enum HAnchor
    {
        Left = 0,
        Right = 1,
        Center = 2,
    }
    
    public enum VAnchor
    {
        Top = 0,
        Bottom = 1,
        Center = 2,
    }
    
    public Alignment align;
    
    /// <summary>
    /// Source list; while it is null, AlignItems and the gizmo do nothing.
    /// </summary>
    public GameObject[] gameObjects;
    
    /// <summary>
    /// Rebuilt by every AlignItems call from gameObjects, keeping only non-null, active objects
    /// that have a renderer.
    /// </summary>
    public GameObject[] activeObjects;
    
    public GameObject alignObject;
    
    public Spacing space = Spacing.FixedSpacing;
    
    public HAnchor horizontalAnchor = HAnchor.Center;
    
    public VAnchor verticalAnchor = VAnchor.Center;
    
    public float width = 1f;
    
    public float spaceX = 0.5f;
    
    public float spaceY = 0.5f;
    
    public float height = 1f;
    
    /// <summary>
    /// Items per row for BoxDown and BoxUp before wrapping to a new row.
    /// </summary>
    public int numItemsWide = 3;
    
    private Bounds layoutBounds = new Bounds(Vector3.zero, Vector3.zero);
    
    public Bounds LayoutBounds
    {
        get
        {
            return layoutBounds;
        }
    }
    
    public GameObject AlignmentObject
    {
        get
        {
            return alignObject;
        }
        set
        {
            alignObject = value;
        }
    }
    
    private void BuildActiveObjectList()
    {
        activeObjects = null;
        if (gameObjects == null)
        {
            return;
        }
        int count = 0;
        for (int i = 0; i < gameObjects.Length; i++)
        {
            // Counted first so the array can be sized exactly; the second loop applies the same
            // test to fill it in order.
            if (gameObjects[i] != null && gameObjects[i].active && gameObjects[i].renderer != null)
            {
                count++;
            }
        }
        if (activeObjects != null && activeObjects.Length == count)
        {
            return;
        }
        activeObjects = new GameObject[count];
        int index = 0;
        for (int j = 0; j < gameObjects.Length; j++)
        {
            if (gameObjects[j] != null && gameObjects[j].active && gameObjects[j].renderer != null)
            {
                activeObjects[index] = gameObjects[j];
                index++;
            }
        }
    }
    
    private Bounds GetObjectSize(GameObject obj, bool children)
    {
        Bounds result;
        // Objects tagged NoAlign, or without a renderer, count as a zero-size box at their pivot,
        // which still widens the encapsulated bounds to include that point.
        if (obj.renderer != null && !obj.CompareTag("NoAlign"))
        {
            result = obj.renderer.bounds;
        }
        else
        {
            result = new Bounds(obj.transform.position, Vector3.zero);
        }
        if (children)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                GameObject child = obj.transform.GetChild(i).gameObject;
                Bounds objectSize = GetObjectSize(child, children);
                result.Encapsulate(objectSize);
            }
        }
        return result;
    }
    
    private Vector3 LayoutObjects(Vector3 pos, bool placeObjects, ref Vector3 offset)
    {
        float x = pos.x;
        float y = pos.y;
        Vector3 size = Vector3.zero;
        int itemsInRow = 0;
        float rowHeight = 0f;
        // Starting at the lowest float lets the vertical modes' Mathf.Max pick the largest
        // pivot-to-edge distance over all items.
        offset.x = float.MinValue;
        offset.y = float.MinValue;
        for (int i = 0; i < activeObjects.Length; i++)
        {
            if (placeObjects)
            {
                activeObjects[i].transform.position = new Vector3(x, y, pos.z);
            }
            Vector3 position = activeObjects[i].transform.position;
            Bounds objectSize = GetObjectSize(activeObjects[i], true);
            if (align == Alignment.Horizontal || align == Alignment.BoxUp || align == Alignment.BoxDown)
            {
                // Row and grid modes take the pivot-to-edge offset from the first item only.
                if (i == 0)
                {
                    offset.x = position.x - objectSize.min.x;
                    if (align == Alignment.BoxUp)
                    {
                        offset.y = position.y - objectSize.min.y;
                    }
                    else
                    {
                        offset.y = objectSize.min.y - position.y;
                    }
                }
                // Example, Horizontal with FixedSpacing and spaceX 0.5, widths 1, 2 and 1: x runs
                // 0, 1, 1.5, 3.5, 4, 5, 5.5, so size.x ends at 5 and the trailing gap is not
                // counted; with FixedWidth no gap is added.
                x += objectSize.size.x;
                itemsInRow++;
                rowHeight = Mathf.Max(rowHeight, objectSize.size.y);
                if (align == Alignment.Horizontal)
                {
                    size.y = rowHeight;
                }
                size.x = Mathf.Max(size.x, x);
                if (space == Spacing.FixedSpacing)
                {
                    x += spaceX;
                }
                // Wrap after numItemsWide items: x returns to the row start and y moves one
                // rowHeight down (BoxDown) or up (BoxUp), plus spaceY with FixedSpacing.
                if (align == Alignment.BoxDown && itemsInRow >= numItemsWide)
                {
                    itemsInRow = 0;
                    x = pos.x;
                    y -= rowHeight;
                    // Abs is used because downward layouts drive y negative; in the measuring pass
                    // pos is zero, so this is the distance travelled.
                    size.y = Mathf.Max(size.y, Mathf.Abs(y));
                    if (space == Spacing.FixedSpacing)
                    {
                        y -= spaceY;
                    }
                }
                if (align == Alignment.BoxUp && itemsInRow >= numItemsWide)
                {
                    itemsInRow = 0;
                    x = pos.x;
                    y += rowHeight;
                    size.y = Mathf.Max(size.y, y);
                    if (space == Spacing.FixedSpacing)
                    {
                        y += spaceY;
                    }
                }
            }
            // Column modes stack by each item's height and keep the widest item as size.x.
            if (align == Alignment.VerticalUp)
            {
                y += objectSize.size.y;
                size.y = Mathf.Max(size.y, y);
                size.x = Mathf.Max(size.x, objectSize.size.x);
                offset.x = Mathf.Max(offset.x, position.x - objectSize.min.x);
                offset.y = Mathf.Max(offset.y, position.y - objectSize.min.y);
                if (space == Spacing.FixedSpacing)
                {
                    y += spaceY;
                }
            }
            if (align == Alignment.VerticalDown)
            {
                y -= objectSize.size.y;
                size.y = Mathf.Max(size.y, Mathf.Abs(y));
                size.x = Mathf.Max(size.x, objectSize.size.x);
                offset.x = Mathf.Max(offset.x, position.x - objectSize.min.x);
                offset.y = Mathf.Max(offset.y, objectSize.min.y - position.y);
                if (space == Spacing.FixedSpacing)
                {
                    y -= spaceY;
                }
            }
        }
        return size;
    }
    
    public void AlignItems()
    {
        if (gameObjects == null)
        {
            return;
        }
        if (alignObject == null)
        {
            alignObject = gameObject;
        }
        BuildActiveObjectList();
        Vector3 offset = Vector3.zero;
        // Measuring pass: placeObjects is false, so positions are only read, and offset comes back
        // from the objects' current placement.
        Vector3 size = LayoutObjects(Vector3.zero, false, ref offset);
        // With nothing to lay out there is no pivot offset.
        if (activeObjects.Length == 0)
        {
            offset = Vector3.zero;
        }
        Vector3 position = alignObject.transform.position;
        // Horizontal anchors shift the start left by half or all of the measured width; Left keeps
        // it.
        if (horizontalAnchor == HAnchor.Center)
        {
            position.x -= size.x / 2f;
        }
        if (horizontalAnchor == HAnchor.Right)
        {
            position.x -= size.x;
        }
        // Downward layouts grow below the start, so Bottom raises it by the full height and Center
        // by half; upward layouts grow above it, so Center lowers it by half and Top by the full
        // height.
        if (verticalAnchor == VAnchor.Bottom)
        {
            if (align == Alignment.BoxUp || align == Alignment.VerticalUp)
            {
                position.y = position.y;
            }
            else
            {
                position.y += size.y;
            }
        }
        if (verticalAnchor == VAnchor.Center)
        {
            if (align == Alignment.BoxUp || align == Alignment.VerticalUp)
            {
                position.y -= size.y / 2f;
            }
            else
            {
                position.y += size.y / 2f;
            }
        }
        if (verticalAnchor == VAnchor.Top && (align == Alignment.BoxUp || align == Alignment.VerticalUp))
        {
            position.y -= size.y;
        }
        // Adding the pivot offset lines the items' bounds edges, not their pivots, up with the
        // anchored start.
        position += offset;
        size = LayoutObjects(position, true, ref offset);
        layoutBounds = new Bounds(position, size);
    }
    
    public void AlignChildren()
    {
        // Uses alignObject's children, so alignObject must already be set, as Start or an earlier
        // AlignItems does.
        gameObjects = new GameObject[alignObject.transform.GetChildCount()];
        for (int i = 0; i < alignObject.transform.GetChildCount(); i++)
        {
            gameObjects[i] = alignObject.transform.GetChild(i).gameObject;
        }
        AlignItems();
        gameObject.active = true;
    }
    
    public void AlignDynamicObjects(ref GameObject[] objList)
    {
        // Null entries are dropped before alignment; the array passed in is left unchanged.
        int count = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null)
            {
                count++;
            }
        }
        gameObjects = new GameObject[count];
        int index = 0;
        for (int j = 0; j < objList.Length; j++)
        {
            if (objList[j] != null)
            {
                gameObjects[index++] = objList[j];
            }
        }
        AlignItems();
        gameObject.active = true;
    }
    
    public void StopDynamicAlignment()
    {
        // With gameObjects null, AlignItems in Update returns early, so objects stay where they
        // were last placed.
        gameObjects = null;
        activeObjects = null;
    }
    
    private void Start()
    {
        if (alignObject == null)
        {
            alignObject = gameObject;
        }
        AlignItems();
    }
    
    private void Update()
    {
        // Realigns every frame, so positions set elsewhere on the listed objects are overwritten.
        AlignItems();
    }
    
    /// <summary>
    /// Like AlignItems this draws nothing without gameObjects; it draws the measured size at
    /// alignObject's position, ignoring anchors.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (gameObjects == null)
        {
            return;
        }
        if (alignObject == null)
        {
            alignObject = gameObject;
        }
        Gizmos.DrawWireCube(alignObject.transform.position, new Vector3(width, height * 2f, 1f));
        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i] != null && gameObjects[i].active && gameObjects[i].renderer != null)
            {
                Bounds objectSize = GetObjectSize(gameObjects[i], true);
                Gizmos.DrawWireCube(objectSize.center, objectSize.size);
            }
        }
        Vector3 offset = Vector3.zero;
        // Measures from the activeObjects built by the last AlignItems call, not from the
        // gameObjects loop above.
        Vector3 size = LayoutObjects(Vector3.zero, false, ref offset);
        Gizmos.DrawWireCube(alignObject.transform.position, size);
    }
}
