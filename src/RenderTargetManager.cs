/*
 * Hands out one cached square render texture per RenderTargetType through a singleton, sized from
 * RenderTargetSize. When the application loses focus it frees every texture, so users such as
 * ScrollArea must request them again.
 */
using UnityEngine;

public class RenderTargetManager : MonoBehaviour
{
	public enum RenderTargetType
	{
		Fullscreen,
		Store,
		Sideboard,
		HalfScreen,
		QuarterScreen,
	};

	
	private static RenderTargetManager s_mgr = null;
	public static RenderTargetManager Instance
	{
		get
		{
			return s_mgr;
		}
	}	
	/// <summary>
	/// Indexed by the enum value, so it needs one slot for each of the five types.
	/// </summary>
	public RenderTexture[] rtTextures = new RenderTexture[5];	
	
	public virtual Vector2 RenderTargetSize(RenderTargetType rt)
	{
		return new Vector2(256, 256);
	}
	
	public virtual RenderTexture CreateRenderTarget(RenderTargetType rtType)
	{
		int rt = (int)rtType;
		Vector2 size = RenderTargetSize(rtType);
		// Rounds each side up to a power of two, then makes the texture square on the larger side:
		// 300 by 200 becomes 512 by 256, then 512 by 512.
		size.x = Mathf.NextPowerOfTwo((int)size.x);
		size.y = Mathf.NextPowerOfTwo((int)size.y);
		size.x = Mathf.Max (size.x, size.y);
		size.y = size.x;
		
		// A cached texture is reused only if its width matches; otherwise it is released and
		// replaced.
		if (rtTextures[rt] != null &&
		    rtTextures[rt].width == (int)size.x)
		{
			return rtTextures[rt];
		}
		
		if (rtTextures[rt] != null)
		{
			rtTextures[rt].Release();
		}

		rtTextures[rt] = new RenderTexture((int)size.x, (int)size.y, 32, RenderTextureFormat.ARGB32);		
		if (rtTextures[rt] != null)
		{
			rtTextures[rt].Create();
		}
		if (rtTextures[rt].IsCreated())
		{
			return rtTextures[rt];			
		}
		return null;
	}

	private void OnApplicationFocus(bool focus)
	{
		// Textures are released, destroyed and cleared when focus is lost, so callers must
		// recreate them on return.
		if (focus == false)
		{
			// Lose focus
			for (int i = 0; i < rtTextures.Length; ++i)
			{
				if (rtTextures[i] != null)
				{
					rtTextures[i].Release();
					DestroyObject(rtTextures[i]);
					rtTextures[i] = null;
				}
			}
		}
	}
	
	private void Awake()
	{
		if (s_mgr != null)
		{
			DestroyObject(this);
			return;
		}
		
		// Set the Singleton				
		s_mgr = this;				
	}
}
