using UnityEngine;

/// <summary>
/// Shared pixel buffer that reveals the picture piece by piece; Start sets the static Instance, so
/// only the most recently started copy is reachable.
/// </summary>
public class PuzzlePieceTexture : MonoBehaviour 
{
	private static PuzzlePieceTexture s_PuzzleTex;
	public static PuzzlePieceTexture Instance{ get{ return s_PuzzleTex; } }

	public Texture2D imageTexture;
	public Texture2D[] texturePieces;
	public Texture2D frameImage;
	public float animateRate = 0.5f;
	
	private Color32[] imageBits;
	private Texture2D texture;
	
	/// <summary>
	/// Per-piece fade state; alpha climbs from 0 to 1 and pieceMask is read from the piece texture
	/// the first time it animates.
	/// </summary>
	private class PuzzleAnimateState
	{
		public int pieceIndex;
		public bool isAnimating;
		public float alpha;
		public Color32[] pieceMask;
		
		public PuzzleAnimateState(int index)
		{
			pieceIndex = index;
			isAnimating = false;
			alpha = 0;
		}
	}
	
	private PuzzleAnimateState[] puzzleStates;
	private int	numAnimations;
	
	/// <summary>
	/// Darkens the frame under every assigned piece and marks pieces already done as fully visible.
	/// Each piece texture must have the same pixel count as the frame and image, or indexing runs
	/// out of range.
	/// </summary>
	private void BuildFrameImage()
	{
		Color32[] bits = frameImage.GetPixels32();
		
		for(int i = 0; i < texturePieces.Length; i++)
		{
			// If the texture is null we haven't added it yet.
			if(texturePieces[i] == null)
				continue;
			
			// Get the color bits from the texture piece.
			Color32[] pieceBits = texturePieces[i].GetPixels32();

			bool pieceDone = GameDB.Instance.IsPuzzlePieceDone(i);
			
			// A piece pixel with zero alpha is outside the piece and leaves the frame untouched.
			for(int j = 0; j < bits.Length; j++)
			{
				if(pieceBits[j].a == 0)
					continue;
				
				if(pieceDone)
				{
					imageBits[j].a = 255;
				}
				
				// Multiply the frame by the piece.
				bits[j].r = (byte)(bits[j].r * pieceBits[j].r >> 8);
				// Multiplying two bytes and shifting right by 8 scales roughly to 0..255, e.g. 200
				// * 128 >> 8 = 100.
				bits[j].g = (byte)(bits[j].g * pieceBits[j].g >> 8);
				bits[j].b = (byte)(bits[j].b * pieceBits[j].b >> 8);
			}
		}
		
		frameImage.SetPixels32(bits);
		frameImage.Apply();
	}
	
	/// <summary>
	/// Starts fading one piece in. Calling it again for a piece that is already animating counts it
	/// twice, so numAnimations never returns to zero.
	/// </summary>
	public void BeginPuzzleAnimation(int index)
	{
	  	Debug.Log("Begin Puzzle animation: " + index);

		// Look up the piece.
		if(puzzleStates[index].pieceMask == null)
			puzzleStates[index].pieceMask = texturePieces[index].GetPixels32();
		
		puzzleStates[index].isAnimating = true;
		numAnimations++;
		
		Debug.Log("Filling bits: " + imageBits.Length);
		// Setup new textures.
		for(int i = 0; i < imageBits.Length; i++)
		{
			if(puzzleStates[index].pieceMask[i].a == 0)
				continue;

			// Tints the image under the piece by the piece colour before its alpha rises.
			imageBits[i].r = (byte)(imageBits[i].r * puzzleStates[index].pieceMask[i].r >> 8);
			imageBits[i].g = (byte)(imageBits[i].g * puzzleStates[index].pieceMask[i].g >> 8);
			imageBits[i].b = (byte)(imageBits[i].b * puzzleStates[index].pieceMask[i].b >> 8);
		}
	}
	
	/// <summary>
	/// Advances every running fade and uploads the whole buffer; the full SetPixels32 and Apply
	/// happen every frame while any piece animates.
	/// </summary>
	private void RebuildTexture()
	{
		for(int j = 0; j < puzzleStates.Length; j++)
		{
			if(!puzzleStates[j].isAnimating)
				continue;
			
			// Update the alpha.
			puzzleStates[j].alpha += animateRate * Time.deltaTime;
			// Clamp so the final alpha equals the mask alpha, and stop counting the piece as
			// animating.
			if(puzzleStates[j].alpha >= 1.0f)
			{
				puzzleStates[j].alpha = 1.0f;
				puzzleStates[j].isAnimating = false;
				numAnimations--;
			}
			
			// Now apply it.
			float a = puzzleStates[j].alpha;
			for(int i = 0; i < imageBits.Length; i++)
			{
				if(puzzleStates[j].pieceMask[i].a == 0)
					continue;
			
				// Alpha becomes a fraction of the mask alpha, e.g. 0.5 * 255 gives 127.
				imageBits[i].a = (byte)(a * puzzleStates[j].pieceMask[i].a);
			}
		}
		
		texture.SetPixels32(imageBits);
		texture.Apply();
	}
	
	private void Start()
	{
		// The table holds 12 entries, so texturePieces and piece indices must stay below 12.
		s_PuzzleTex = this;
		
		// Start with an empty table.
		puzzleStates = new PuzzleAnimateState[12];
		
		// Prefill.
		for(int i = 0; i < puzzleStates.Length; i++)
		{
			puzzleStates[i] = new PuzzleAnimateState(i);
		}
		
		// Cache the pixel data from the image.
		imageBits = imageTexture.GetPixels32();
		
		// Clear all the bits.
		for(int i = 0; i < imageBits.Length; i++)
		{
			imageBits[i].a = 0;
		}
		
		// Setup a new texture to hold our data.
		texture = new Texture2D(imageTexture.width, imageTexture.height, TextureFormat.ARGB32, false);
		
		// Update the frame texture.
		BuildFrameImage();
		
		// Update the texture.
		RebuildTexture();

		// Assign the texture to our material.
		gameObject.renderer.sharedMaterial.mainTexture = texture;
		// Reset after the initial build, so Update does nothing until BeginPuzzleAnimation is
		// called.
		numAnimations = 0;
	}
	
	private void Update()
	{
		if(numAnimations == 0)
			return;
				
		// Update the texture.
		RebuildTexture();
	}
}
