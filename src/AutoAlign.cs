using UnityEngine;

/// <summary>
/// Lays out the listed objects in a row, column or grid around alignObject, re-running every frame
/// and in the editor so edits show at once.
/// </summary>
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
    
    public AutoAlign.Alignment align;
    
    public UnityEngine.GameObject[] gameObjects;
    
    public UnityEngine.GameObject[] activeObjects;
    
    public UnityEngine.GameObject alignObject;
    
    public AutoAlign.Spacing space = AutoAlign.Spacing.FixedSpacing;
    
    public AutoAlign.HAnchor horizontalAnchor = AutoAlign.HAnchor.Center;
    
    public AutoAlign.VAnchor verticalAnchor = AutoAlign.VAnchor.Center;
    
    public float width = 1f;
    
    public float spaceX = 0.5f;
    
    public float spaceY = 0.5f;
    
    public float height = 1f;
    
    public int numItemsWide = 3;
    
    private UnityEngine.Bounds layoutBounds = new UnityEngine.Bounds(UnityEngine.Vector3.zero, UnityEngine.Vector3.zero);
    
    public UnityEngine.Bounds LayoutBounds
    {
        get
        {
            return this.layoutBounds;
        }
    }
    
    public UnityEngine.GameObject AlignmentObject
    {
        get
        {
            return this.alignObject;
        }
        set
        {
            this.alignObject = value;
        }
    }
    
    /// <summary>
    /// Keeps only non-null, active objects that have a renderer, so objects without a renderer are
    /// never moved or measured.
    /// </summary>
    private void BuildActiveObjectList()
    {
        // Clearing first means the length check below can never match, so the array is rebuilt on
        // every call.
        this.activeObjects = null;
        if (this.gameObjects == null)
        {
            return;
        }
        int count = 0;
        for (int i = 0; i < this.gameObjects.Length; i++)
        {
            if (this.gameObjects[i] != null && this.gameObjects[i].active && this.gameObjects[i].renderer != null)
            {
                count++;
            }
        }
        if (this.activeObjects != null && this.activeObjects.Length == count)
        {
            return;
        }
        this.activeObjects = new UnityEngine.GameObject[count];
        int index = 0;
        for (int j = 0; j < this.gameObjects.Length; j++)
        {
            if (this.gameObjects[j] != null && this.gameObjects[j].active && this.gameObjects[j].renderer != null)
            {
                this.activeObjects[index] = this.gameObjects[j];
                index++;
            }
        }
    }
    
    /// <summary>
    /// Bounds of the renderer plus, when children is true, every descendant; objects tagged NoAlign
    /// or lacking a renderer count as a zero-size point at their position.
    /// </summary>
    private UnityEngine.Bounds GetObjectSize(UnityEngine.GameObject obj, bool children)
    {
        UnityEngine.Bounds result;
        if (obj.renderer != null && !obj.CompareTag("NoAlign"))
        {
            result = obj.renderer.bounds;
        }
        else
        {
            result = new UnityEngine.Bounds(obj.transform.position, UnityEngine.Vector3.zero);
        }
        if (children)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                UnityEngine.GameObject child = obj.transform.GetChild(i).gameObject;
                UnityEngine.Bounds objectSize = this.GetObjectSize(child, children);
                result.Encapsulate(objectSize);
            }
        }
        return result;
    }
    
    /// <summary>
    /// One pass serves both measuring and placing: with placeObjects false it only sums sizes, with
    /// true it also moves each object to the running cursor.
    /// </summary>
    private UnityEngine.Vector3 LayoutObjects(UnityEngine.Vector3 pos, bool placeObjects, ref UnityEngine.Vector3 offset)
    {
        float x = pos.x;
        float y = pos.y;
        UnityEngine.Vector3 size = UnityEngine.Vector3.zero;
        int itemsInRow = 0;
        float rowHeight = 0f;
        // Starts at MinValue so the Max calls in the vertical modes take the first object's value.
        offset.x = float.MinValue;
        offset.y = float.MinValue;
        for (int i = 0; i < this.activeObjects.Length; i++)
        {
            if (placeObjects)
            {
                this.activeObjects[i].transform.position = new UnityEngine.Vector3(x, y, pos.z);
            }
            UnityEngine.Vector3 position = this.activeObjects[i].transform.position;
            UnityEngine.Bounds objectSize = this.GetObjectSize(this.activeObjects[i], true);
            if (this.align == AutoAlign.Alignment.Horizontal || this.align == AutoAlign.Alignment.BoxUp || this.align == AutoAlign.Alignment.BoxDown)
            {
                // For row and box layouts the offset comes only from the first object, the gap
                // between its pivot and its left and bottom or top edge.
                if (i == 0)
                {
                    offset.x = position.x - objectSize.min.x;
                    if (this.align == AutoAlign.Alignment.BoxUp)
                    {
                        offset.y = position.y - objectSize.min.y;
                    }
                    else
                    {
                        offset.y = objectSize.min.y - position.y;
                    }
                }
                // Cursor advances by the full width of the object; with FixedWidth no gap is
                // added, so items sit edge to edge.
                x += objectSize.size.x;
                itemsInRow++;
                rowHeight = Mathf.Max(rowHeight, objectSize.size.y);
                if (this.align == AutoAlign.Alignment.Horizontal)
                {
                    size.y = rowHeight;
                }
                size.x = Mathf.Max(size.x, x);
                if (this.space == AutoAlign.Spacing.FixedSpacing)
                {
                    x += this.spaceX;
                }
                // After numItemsWide items the row wraps: x returns to the start and y steps down
                // by the tallest item so far. Example: numItemsWide 3, heights 1, spaceY 0.5 gives
                // rows at y 0, -1.5, -3.
                if (this.align == AutoAlign.Alignment.BoxDown && itemsInRow >= this.numItemsWide)
                {
                    itemsInRow = 0;
                    x = pos.x;
                    // The row height is never reset after a wrap, so later rows step by the
                    // tallest item seen in any earlier row.
                    y -= rowHeight;
                    size.y = Mathf.Max(size.y, Mathf.Abs(y));
                    if (this.space == AutoAlign.Spacing.FixedSpacing)
                    {
                        y -= this.spaceY;
                    }
                }
                if (this.align == AutoAlign.Alignment.BoxUp && itemsInRow >= this.numItemsWide)
                {
                    itemsInRow = 0;
                    x = pos.x;
                    y += rowHeight;
                    size.y = Mathf.Max(size.y, y);
                    if (this.space == AutoAlign.Spacing.FixedSpacing)
                    {
                        y += this.spaceY;
                    }
                }
            }
            // Vertical modes widen to the widest item and take the largest pivot offset over all
            // items, unlike row modes.
            if (this.align == AutoAlign.Alignment.VerticalUp)
            {
                y += objectSize.size.y;
                size.y = Mathf.Max(size.y, y);
                size.x = Mathf.Max(size.x, objectSize.size.x);
                offset.x = Mathf.Max(offset.x, position.x - objectSize.min.x);
                offset.y = Mathf.Max(offset.y, position.y - objectSize.min.y);
                if (this.space == AutoAlign.Spacing.FixedSpacing)
                {
                    y += this.spaceY;
                }
            }
            if (this.align == AutoAlign.Alignment.VerticalDown)
            {
                y -= objectSize.size.y;
                size.y = Mathf.Max(size.y, Mathf.Abs(y));
                size.x = Mathf.Max(size.x, objectSize.size.x);
                offset.x = Mathf.Max(offset.x, position.x - objectSize.min.x);
                offset.y = Mathf.Max(offset.y, objectSize.min.y - position.y);
                if (this.space == AutoAlign.Spacing.FixedSpacing)
                {
                    y -= this.spaceY;
                }
            }
        }
        return size;
    }
    
    /// <summary>
    /// Measures first at the origin, shifts the start by the anchor and pivot offset, then lays out
    /// for real; the measured size must come first because the anchor depends on it.
    /// </summary>
    public void AlignItems()
    {
        if (this.gameObjects == null)
        {
            return;
        }
        if (this.alignObject == null)
        {
            this.alignObject = base.gameObject;
        }
        this.BuildActiveObjectList();
        UnityEngine.Vector3 offset = UnityEngine.Vector3.zero;
        UnityEngine.Vector3 size = this.LayoutObjects(UnityEngine.Vector3.zero, false, ref offset);
        // With nothing to lay out there is no pivot offset.
        if (this.activeObjects.Length == 0)
        {
            offset = UnityEngine.Vector3.zero;
        }
        UnityEngine.Vector3 position = this.alignObject.transform.position;
        if (this.horizontalAnchor == AutoAlign.HAnchor.Center)
        {
            // Example: a total width of 6 with Center anchor starts the row 3 units left of
            // alignObject.
            position.x -= size.x / 2f;
        }
        if (this.horizontalAnchor == AutoAlign.HAnchor.Right)
        {
            position.x -= size.x;
        }
        if (this.verticalAnchor == AutoAlign.VAnchor.Bottom)
        {
            // Upward layouts already grow from the start point, so a Bottom anchor needs no shift;
            // downward ones start higher by the full height.
            if (this.align == AutoAlign.Alignment.BoxUp || this.align == AutoAlign.Alignment.VerticalUp)
            {
                position.y = position.y;
            }
            else
            {
                position.y += size.y;
            }
        }
        if (this.verticalAnchor == AutoAlign.VAnchor.Center)
        {
            if (this.align == AutoAlign.Alignment.BoxUp || this.align == AutoAlign.Alignment.VerticalUp)
            {
                position.y -= size.y / 2f;
            }
            else
            {
                position.y += size.y / 2f;
            }
        }
        if (this.verticalAnchor == AutoAlign.VAnchor.Top && (this.align == AutoAlign.Alignment.BoxUp || this.align == AutoAlign.Alignment.VerticalUp))
        {
            position.y -= size.y;
        }
        // Adds the pivot offset so that object edges, not pivots, land on the anchor.
        position += offset;
        size = this.LayoutObjects(position, true, ref offset);
        // Centre is the start position, not the middle of the laid-out area.
        this.layoutBounds = new UnityEngine.Bounds(position, size);
    }
    
    /// <summary>
    /// Takes over gameObjects with alignObject's direct children, so alignObject must be set before
    /// calling.
    /// </summary>
    public void AlignChildren()
    {
        this.gameObjects = new UnityEngine.GameObject[this.alignObject.transform.GetChildCount()];
        for (int i = 0; i < this.alignObject.transform.GetChildCount(); i++)
        {
            this.gameObjects[i] = this.alignObject.transform.GetChild(i).gameObject;
        }
        this.AlignItems();
        base.gameObject.active = true;
    }
    
    /// <summary>
    /// Null entries are dropped, so gaps in objList do not leave empty slots in the layout.
    /// </summary>
    public void AlignDynamicObjects(ref UnityEngine.GameObject[] objList)
    {
        int count = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null)
            {
                count++;
            }
        }
        this.gameObjects = new UnityEngine.GameObject[count];
        int index = 0;
        for (int j = 0; j < objList.Length; j++)
        {
            if (objList[j] != null)
            {
                this.gameObjects[index++] = objList[j];
            }
        }
        this.AlignItems();
        base.gameObject.active = true;
    }
    
    public void StopDynamicAlignment()
    {
        this.gameObjects = null;
        this.activeObjects = null;
    }
    
    private void Start()
    {
        if (this.alignObject == null)
        {
            this.alignObject = base.gameObject;
        }
        this.AlignItems();
    }
    
    private void Update()
    {
        this.AlignItems();
    }
    
    /// <summary>
    /// Like AlignItems this draws nothing without gameObjects; it draws the measured size at
    /// alignObject's position, ignoring anchors.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (this.gameObjects == null)
        {
            return;
        }
        if (this.alignObject == null)
        {
            this.alignObject = base.gameObject;
        }
        UnityEngine.Gizmos.DrawWireCube(this.alignObject.transform.position, new UnityEngine.Vector3(this.width, this.height * 2f, 1f));
        for (int i = 0; i < this.gameObjects.Length; i++)
        {
            if (!(this.gameObjects[i] == null) && this.gameObjects[i].active && !(this.gameObjects[i].renderer == null))
            {
                UnityEngine.Bounds objectSize = this.GetObjectSize(this.gameObjects[i], true);
                UnityEngine.Gizmos.DrawWireCube(objectSize.center, objectSize.size);
            }
        }
        UnityEngine.Vector3 offset = UnityEngine.Vector3.zero;
        UnityEngine.Vector3 size = this.LayoutObjects(UnityEngine.Vector3.zero, false, ref offset);
        UnityEngine.Gizmos.DrawWireCube(this.alignObject.transform.position, size);
    }
}
