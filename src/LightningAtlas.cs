/*
 * Holds one table of texture-space rectangles for the lightning sprite atlas, shared by every
 * instance, and draws sprites from it through the inherited AddSprite and AddSpriteRotated. The
 * first instance constructed fills the table, and later instances skip that step. A sprite is
 * picked by ID or by raw array index. Each draw passes the table entry by reference, together with
 * either an explicit depth or the instance's default depth. PadRect edits the shared entries in
 * place, so padding affects every instance.
 */
using System;
using UnityEngine;

public class LightningAtlas : SpriteRender
{
    /// <summary>
    /// Sized by ID.None, so it holds 20 entries, one per ID before None; ID.None itself is not a
    /// valid index.
    /// </summary>
    static Rect[] uvRect = new Rect[(int)ID.None];
	
    public enum ID
    {
        LIGHTNINGORB13,
        LIGHTNINGORB11,
        LIGHTNINGORB15,
        LIGHTNINGORB16,
        LIGHTNINGORB9,
        LIGHTNINGORB10,
        LIGHTNINGBOLT,
        LIGHTNINGORB14,
        LIGHTNINGBOLT2,
        LIGHTNINGORB6,
        LIGHTNINGORB5,
        LIGHTNINGORB12,
        LIGHTNINGBOLT3,
        LIGHTNINGBOLT4,
        LIGHTNINGORB4,
        LIGHTNINGORB3,
        LIGHTNINGORB8,
        LIGHTNINGORB7,
        LIGHTNINGORB2,
        LIGHTNINGORB1,
        None
    }

	/// <summary>
	/// Static so the table is built once per run, not once per instance.
	/// </summary>
	private static bool initRect = false;

    private void InitializeUVRect()
    {
        if (initRect)
            return;

        initRect = true;
        // Each rect below is listed by its corners (x1, y1, x2, y2); the loop after turns the far
        // corner into the width and height that Rect holds.
        uvRect[(int)ID.LIGHTNINGORB13] = new Rect(0.1923828f, 0.7695313f, 0.3818359f, 0.9589844f);
        uvRect[(int)ID.LIGHTNINGORB11] = new Rect(0.1923828f, 0.5771484f, 0.3818359f, 0.7666016f);
        uvRect[(int)ID.LIGHTNINGORB15] = new Rect(0.1923828f, 0.3847656f, 0.3818359f, 0.5742188f);
        uvRect[(int)ID.LIGHTNINGORB16] = new Rect(0.7695313f, 0.1923828f, 0.9589844f, 0.3818359f);
        uvRect[(int)ID.LIGHTNINGORB9] = new Rect(0.5771484f, 0.1923828f, 0.7666016f, 0.3818359f);
        uvRect[(int)ID.LIGHTNINGORB10] = new Rect(0.3847656f, 0.1923828f, 0.5742188f, 0.3818359f);
        uvRect[(int)ID.LIGHTNINGBOLT] = new Rect(0.6376953f, 0.3847656f, 0.8876953f, 0.4472656f);
        uvRect[(int)ID.LIGHTNINGORB14] = new Rect(0.1923828f, 0.1923828f, 0.3818359f, 0.3818359f);
        uvRect[(int)ID.LIGHTNINGBOLT2] = new Rect(0.3847656f, 0.3847656f, 0.6347656f, 0.4472656f);
        uvRect[(int)ID.LIGHTNINGORB6] = new Rect(0f, 0.7695313f, 0.1894531f, 0.9589844f);
        uvRect[(int)ID.LIGHTNINGORB5] = new Rect(0f, 0.5771484f, 0.1894531f, 0.7666016f);
        uvRect[(int)ID.LIGHTNINGORB12] = new Rect(0f, 0.3847656f, 0.1894531f, 0.5742188f);
        uvRect[(int)ID.LIGHTNINGBOLT3] = new Rect(0.3847656f, 0.4501953f, 0.6347656f, 0.5126953f);
        uvRect[(int)ID.LIGHTNINGBOLT4] = new Rect(0.6376953f, 0.4501953f, 0.8876953f, 0.5126953f);
        uvRect[(int)ID.LIGHTNINGORB4] = new Rect(0f, 0.1923828f, 0.1894531f, 0.3818359f);
        uvRect[(int)ID.LIGHTNINGORB3] = new Rect(0.7695313f, 0f, 0.9589844f, 0.1894531f);
        uvRect[(int)ID.LIGHTNINGORB8] = new Rect(0.5771484f, 0f, 0.7666016f, 0.1894531f);
        uvRect[(int)ID.LIGHTNINGORB7] = new Rect(0.3847656f, 0f, 0.5742188f, 0.1894531f);
        uvRect[(int)ID.LIGHTNINGORB2] = new Rect(0.1923828f, 0f, 0.3818359f, 0.1894531f);
        uvRect[(int)ID.LIGHTNINGORB1] = new Rect(0f, 0f, 0.1894531f, 0.1894531f);
        // Worked example: LIGHTNINGBOLT is stored as (0.6376953, 0.3847656, 0.8876953, 0.4472656)
        // and becomes x 0.6376953, y 0.3847656, width 0.25, height 0.0625. This conversion must
        // run exactly once, which initRect ensures.
        for (int i = 0; i < uvRect.Length; i++)
            uvRect[i] = new Rect(uvRect[i].x, uvRect[i].y, uvRect[i].width - uvRect[i].x, uvRect[i].height - uvRect[i].y);
    }

    public LightningAtlas(float defaultZ)
    {
        defZ = defaultZ;
        InitializeUVRect();
    }
    public LightningAtlas()
    {
        InitializeUVRect();
    }
    /// <summary>
    /// Left at 0 when the parameterless constructor is used; the draw overloads without a z
    /// argument use this depth.
    /// </summary>
    private float defZ;

    public static int Length
    {
        get {return uvRect.Length;}
    }
    
    /// <summary>
    /// Unity's xMin and yMin setters keep the opposite edge fixed, so each side moves out by x or
    /// y: width grows by 2x and height by 2y. For example, padding LIGHTNINGBOLT by x = 0.01 gives
    /// xMin 0.6276953 and width 0.27. Repeated calls add up. Padding applied before any instance is
    /// constructed is overwritten when the table is first filled.
    /// </summary>
    public static void PadRect(ID id, float x, float y)
    {
        uvRect[(int)id].xMin -= x;
        uvRect[(int)id].xMax += x;
        uvRect[(int)id].yMin -= y;
        uvRect[(int)id].yMax += y;
    }

    public static Rect GetAtlasRect(ID id)
    {
        return uvRect[(int)id];
    }

    public Rect GetAtlasRect(int index)
    {
        return uvRect[index];
    }

    /// <summary>
    /// Compares case-insensitively against the enum names in index order and returns ID.None when
    /// nothing matches; a null name throws.
    /// </summary>
    public static ID FindIDFromName(string name)
    {
        for (int i = 0; i < Length; i++)
        {
            ID id = (ID)i;
            if (id.ToString().ToLower() == name.ToLower())
            {
                return id;
            }
        }
        return ID.None;
    }

    /// <summary>
    /// Passing ID.None, or in the int overloads any index outside 0..19, throws
    /// IndexOutOfRangeException.
    /// </summary>
    public bool DrawSprite(ID id, float x1, float y1, float x2, float y2, float z)
    {
        return AddSprite(x1, y1, x2, y2, z, ref uvRect[(int)id]);
    }
    public bool DrawSprite(ID id, float x1, float y1, float x2, float y2)
    {
        return AddSprite(x1, y1, x2, y2, defZ, ref uvRect[(int)id]);
    }

    public bool DrawSpriteRotated(ID id, float x, float y, float z, float radius, float rotation)
    {
        return AddSpriteRotated(x, y, z, radius, rotation, ref uvRect[(int)id]);
    }
    public bool DrawSpriteRotated(ID id, float x, float y, float radius, float rotation)
    {
        return AddSpriteRotated(x, y, defZ, radius, rotation, ref uvRect[(int)id]);
    }
    public bool DrawSpriteRotated(ID id, Vector3 pos, float radius, float rotation)
    {
        return AddSpriteRotated(pos.x, pos.y, pos.z, radius, rotation, ref uvRect[(int)id]);
    }

    public bool DrawSprite(int index, float x1, float y1, float x2, float y2, float z)
    {
        return AddSprite(x1, y1, x2, y2, z, ref uvRect[index]);
    }
    public bool DrawSpriteRotated(int index, float x, float y, float z, float radius, float rotation)
    {
        return AddSpriteRotated(x, y, z, radius, rotation, ref uvRect[index]);
    }
    public bool DrawSprite(int index, float x1, float y1, float x2, float y2)
    {
        return AddSprite(x1, y1, x2, y2, defZ, ref uvRect[index]);
    }
    public bool DrawSpriteRotated(int index, float x, float y, float radius, float rotation)
    {
        return AddSpriteRotated(x, y, defZ, radius, rotation, ref uvRect[index]);
    }
    public bool DrawSpriteRotated(int index, Vector3 pos, float radius, float rotation)
    {
        return AddSpriteRotated(pos.x, pos.y, pos.z, radius, rotation, ref uvRect[index]);
    }
}
