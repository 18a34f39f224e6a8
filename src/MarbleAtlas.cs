using UnityEngine;

//---------------------------------------------------------------------------------
// MarbleAtlas
//
// The marble sprites: one texture holding every marble, overlay and highlight in
// a grid of eight columns, in the order of ID; None stays last and counts them.
//
//---------------------------------------------------------------------------------

public class MarbleAtlas : SpriteRender
{
	public enum ID
	{
		BAMBOOBRANCH,
		BAMBOOSTACK,
		BANNERTHIN,
		BLUEEGG,
		BLUESTEEL,
		BUTTERFLY,
		CHERRYBLOSSOM2,
		CRANE,
		DRAGONGREEN,
		DRAGONRED,
		FIRE,
		GREENGRANITE,
		GREENWAVE,
		ICE,
		KOI,
		KOI2,
		KOI_YINYANG,
		LANTERNRED,
		LOCK,
		LOCK2,
		MARBLEHIGHLIGHT128,
		MARBLEHIGHLIGHT64,
		MARBLEHIGHLIGHT96,
		ORANGETREE,
		ORANGETREE2,
		PAGODAMARBLE,
		PANDA,
		PEBBLE,
		REDWAVE,
		REDYELLOW,
		SCGSIGNATURE,
		SNOWFLAKE,
		SNOWFLAKETWO,
		SUNSET,
		VILLIAGE,
		WAVE,
		WHITEEYES,
		YINYANG,
		None
	}
	
	const int c_Columns = 8;
	const int c_Rows = ((int)ID.None + c_Columns - 1) / c_Columns;
	
	// The cell of id on the whole texture, cut into c_Columns by c_Rows.
	Rect AtlasRect(ID id)
	{
		Rect full = new Rect(0, 0, 1, 1);
		return AnimatedAtlas((int)id, ref full, c_Columns, c_Rows);
	}
	
	public bool DrawSprite(ID id, float x1, float y1, float x2, float y2)
	{
		Rect uv = AtlasRect(id);
		return AddSprite(x1, y1, x2, y2, 0.0f, ref uv);
	}
	
	public bool DrawSpriteRotated(ID id, Vector3 pos, float radius, float rotation)
	{
		Rect uv = AtlasRect(id);
		return AddSpriteRotated(pos.x, pos.y, pos.z, radius, rotation, ref uv);
	}
}
