/*
 * Draws a horizontal progress bar of unit length as sprites and rebuilds it whenever progress
 * differs from the last built value. Update checks this every frame, also in the editor. Grow
 * fills a left cap, a middle and a right cap in turn, while Slider shows one sprite whose UV
 * window moves with progress.
 */
using UnityEngine;

[AddComponentMenu("User Interfaces/Progress Bar")]
[ExecuteInEditMode]
public class ProgressBarMesh : SpriteRender {
    public enum Style
    {
        Grow,
        Slider
    }
    public float progress = 0;
    public Style style = Style.Grow;
    
    /// <summary>
    /// Starts at MaxValue so the first Update always builds the mesh.
    /// </summary>
    private float lastProgress = float.MaxValue;
    public float endPieceWidth = 0.1f;
    public float endPieceUVWidth = 0.1f;
    private Rect[] rect = new Rect[3];
    public float Progress {
        set {
            // The value is clamped to 0..1 and the mesh is rebuilt at once rather than on the next
            // Update.
            progress = Mathf.Min(1,Mathf.Max(0,value));
            RebuildMesh(false);
        }
        get {
            return progress;
        }
    }
    public void RebuildMesh(bool forceRebuild) {
        if (!forceRebuild && lastProgress == progress) return;
        // Also clamps values written straight to the public field.
        progress = Mathf.Min(1,Mathf.Max(0,progress));
        lastProgress = progress;
        
        ClearSprites();
        
        if (style == Style.Grow) {
            // With endPieceWidth 0.1, progress 0.05 draws half the left cap (its UV width halved
            // too) and no middle. Progress 0.5 draws the full cap and a middle fraction of
            // (0.5-0.1)/0.8 = 0.5, ending at 0.1 + 0.8*0.5 = 0.5. The right cap appears only past
            // 0.9.
            float leftPiece = progress / endPieceWidth;
            if (leftPiece > 1) leftPiece = 1;
            Rect r0 = new Rect(0, 0, endPieceUVWidth * leftPiece, 1.0f);
            AddSprite(0, -0.5f, endPieceWidth * leftPiece, 0.5f, 0, ref r0);
        
            float middlePieceWidth = 1.0f - endPieceWidth * 2;
            float middlePiece = (progress - endPieceWidth) / middlePieceWidth;
            if (middlePiece > 0) {
                if (middlePiece > 1) middlePiece = 1;
                Rect r1 = new Rect(endPieceUVWidth, 0, (1.0f - endPieceUVWidth * 2) * middlePiece, 1.0f);
                AddSprite(endPieceWidth, -0.5f, endPieceWidth + middlePieceWidth * middlePiece, 0.5f, 0, ref r1);
            }
        
            float rightPiece = (progress - middlePieceWidth - endPieceWidth) / endPieceWidth;
            if (rightPiece > 0) {
                if (rightPiece > 1) rightPiece = 1;
                // The right cap UV grows with its geometry, as the left cap's does.
                Rect r2 = new Rect(1.0f -endPieceUVWidth, 0, endPieceUVWidth * rightPiece, 1.0f);
                float bw = 1.0f - endPieceWidth;
                AddSprite(bw, -0.5f, bw + endPieceWidth * rightPiece, 0.5f, 0, ref r2);
            }
        }
        if (style == Style.Slider) {
            // Slider shifts the UV window with progress instead of stretching geometry: the
            // last progress of the image, as wide as the bar.
            Rect r0 = new Rect(1.0f-progress, 0, progress, 1.0f);
            // Progress 0.3 maps UV x 0.7 to 1.0 onto geometry from 0 to 0.3.
            AddSprite(0, -0.5f, progress, 0.5f, 0, ref r0);
        }
    }
    void Awake() {
        Setup(3, false, false);
        rect[0] = new Rect(0, 0, endPieceWidth, 1.0f);
        rect[1] = new Rect(endPieceWidth, 0, 1.0f -endPieceWidth*2, 1.0f);
        rect[2] = new Rect(1.0f -endPieceWidth, 0, endPieceWidth, 1.0f);
    }
    
    // Update is called once per frame
    void Update () {
        RebuildMesh(false);
    }
    
}
