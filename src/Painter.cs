/*
 * Lets the user paint a mask over a UI Image. Touch or mouse positions over an input rect become
 * normalized brush positions, and after the camera renders, brush quads are drawn with GL into a
 * render texture that the painting material uses as _MaskTex. SetPaintingInput sizes that texture
 * and points the camera at it. SetPaintingOutput puts the painting material on the image and keeps
 * the image's earlier material for restoring. On each painted frame, the texture is read back and
 * its mean red value is reported as Coverage through OnCoverageChanged.
 */
using ValraRia.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UIElements;
using UnityEngine.UI;
using ValraRia.Attributes;
using ValraRia.Utilities;

public class Painter : MonoBehaviour
{
    /// <summary>
    /// This is the shader property ID of _MaskTex; InitMaterials sets it before SetPaintingInput
    /// uses it.
    /// </summary>
    private static int hash_maskText;

    [Header("Painting Settings")]
    public Shader paintingShader;
    [SerializeField]
    private RectTransform inputTransform;
    [SerializeField]
    private Image outputImage;

    [SerializeField, ReadOnly]
    private float m_coverage;
    public FloatEvent OnCoverageChanged;

    [Header("Paintbrush Settings")]
    public Material brushMaterial;
    [SerializeField]
    private Texture brushTexture;

    /// <summary>
    /// The enum values divide the input rect size; for example, Medium turns a 400x300 rect into a
    /// 200x150 mask.
    /// </summary>
    public enum PaintingResolution { Low = 4, Medium = 2, High = 1 } ;
    public PaintingResolution resolution = PaintingResolution.Medium;
    [Range(0.1f, 10f)]
    public float brushScale = 1f;

    public Texture Brush { get { return brushMaterial.mainTexture; } set { brushMaterial.mainTexture = value; } }
    public bool IsPainting { get; private set; } = false;
    public float Coverage { get => m_coverage; private set => m_coverage = value; }

    //The material we are going to paint onto the output image with
    private Material paintingMaterial;
    //The material of that is initially on the output image, we need this for resetting
    private Material initialImageMaterial;

    // Rect Transforms
    private RectTransform imageRectTransform;

    //Camera used to render the spraypaint mask
    private Camera rendTexCamera;
    private RenderTexture renderTexture;
    private Texture2D maskTexture;
    private Color[] maskPixels;

    [SerializeField, ReadOnly]
    private Vector2 paintingSize;
    [SerializeField, ReadOnly]
    private Vector2 imageSize;
    [SerializeField, ReadOnly]
    private Vector2 brushSize;

    float ratio = 1f;

    [SerializeField, ReadOnly]
    private Vector2 brushPosition_norm = Vector2.zero;
    [SerializeField, ReadOnly]
    private Vector2 brushPosition_pixel = Vector2.zero;

    [SerializeField, ReadOnly]
    private Vector2[] positionBuffers = { Vector2.zero, Vector2.zero };
    private Vector2 pixelDelta;
    /// <summary>
    /// A value of -1 means no finger is being tracked.
    /// </summary>
    private int fingerId;
    private int bufferIndex;

    void Awake()
    {
        // Materials must exist before SetPaintingInput, which assigns the render texture to
        // paintingMaterial.
        InitMaterials();

        if (inputTransform)
        {
            SetPaintingInput(inputTransform);
        }
        if (outputImage)
        {
            SetPaintingOutput(outputImage);
        }
    }

    private void InitMaterials()
    {
        hash_maskText = Shader.PropertyToID("_MaskTex");

        //Setup materials
        paintingMaterial = new Material(paintingShader);
        // The brush material is copied, so the Brush setter changes this instance's copy and not
        // the shared asset.
        brushMaterial = new Material(brushMaterial);
        Brush = brushTexture;
    }

    private void OnEnable()
    {
        fingerId = -1;
        //Make sure the mask texture is cleared when we init
        ClearPainting();
    }

    public void SetPaintingInput(RectTransform target)
    {
        this.RequireComponent(ref rendTexCamera);
        inputTransform = target;

        // A null target releases the render texture, which makes Update and OnPostRender stop
        // painting.
        if (!target)
        {
            if (renderTexture)
                renderTexture.Release();
            renderTexture = null;
            return;
        }

        paintingSize = target.rect.size / (int)resolution;
        bool resolutionChanged = !renderTexture || renderTexture.width != paintingSize.x || renderTexture.height != paintingSize.y;
        if (resolutionChanged)
        {
            if (renderTexture)
                renderTexture.Release();

            // The mask texture is given the same size as the render texture so UpdateCoverage can
            // read it whole.
            maskTexture = new Texture2D((int)paintingSize.x, (int)paintingSize.y);
            renderTexture = new RenderTexture((int)paintingSize.x, (int)paintingSize.y, 0, RenderTextureFormat.ARGB32);
            renderTexture.Create();
            paintingMaterial.SetTexture(hash_maskText, renderTexture);
            rendTexCamera.targetTexture = renderTexture;
        }

        //Make sure the texture is cleared after resizing/switching textures (prevents GPU errors)
        ClearPainting();
    }

    public void SetPaintingOutput(Image target)
    {
        // The previous image gets its original material back only if it still uses the painting
        // material.
        if (outputImage && outputImage.material == paintingMaterial)
            outputImage.material = initialImageMaterial;
        outputImage = target;

        if (outputImage)
        {
            imageRectTransform = outputImage.rectTransform;
            initialImageMaterial = outputImage.material;
            // This is the texture's pixel size, which OnPostRender uses to scale the brush into
            // normalized units.
            imageSize = new Vector2(outputImage.mainTexture.width, outputImage.mainTexture.height);
            outputImage.material = paintingMaterial;

            //Make sure the texture is cleared after resizing/switching textures (prevents GPU errors)
            ClearPainting();
        }
        else
        {
            imageRectTransform = null;
        }
    }

    public void ClearPainting()
    {
        if (!rendTexCamera)
            return;

        rendTexCamera.clearFlags = CameraClearFlags.SolidColor;
        rendTexCamera.backgroundColor = new Color(0f, 0f, 1f, 0f);
        rendTexCamera.clearFlags = CameraClearFlags.Nothing;

        // Without a render texture, nothing is cleared and Coverage is not reset.
        if (!renderTexture)
            return;

        var temp = RenderTexture.active;
        RenderTexture.active = renderTexture;
        GL.Clear(false, true, Color.clear);
        RenderTexture.active = temp;

        // Collapsing the line buffer keeps the next stroke from drawing a line back to an old
        // position.
        positionBuffers[1] = positionBuffers[0];
        pixelDelta = Vector2.zero;

        Coverage = 0f;
        OnCoverageChanged.Invoke(0f);
    }

    void Update()
    {
        // With no input or output target, painting is forced off.
        if (!renderTexture || !outputImage)
        {
            IsPainting = false;
        }
        else
        {
            bool startedPainting = false;

            if (Input.touchSupported)
            {
                foreach (var t in Input.touches)
                {
                    // Only a Began touch while no finger is tracked starts a stroke; other fingers
                    // are ignored until that finger ends or is canceled.
                    startedPainting = t.phase == TouchPhase.Began && fingerId == -1;
                    if (startedPainting)
                    {
                        fingerId = t.fingerId;
                        IsPainting = false;
                        bufferIndex = 0;
                        UpdateBrushPosition(t.position);
                    }

                    if (t.fingerId == fingerId)
                    {
                        // Stationary counts as painting; pixelDelta then becomes zero, so
                        // OnPostRender stamps a single point each frame.
                        if (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary)
                        {
                            IsPainting = true;
                            UpdateBrushPosition(t.position);
                        }
                        if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                        {
                            fingerId = -1;
                            IsPainting = false;
                        }
                    }
                }
            }
            else
            { 
                //Check for begin painting mouse input (this is the first call the the mouse button is down)
                startedPainting = Input.GetMouseButtonDown((int)MouseButton.LeftMouse);
                if (startedPainting)
                {
                    bufferIndex = 0;
                }
                // With a mouse, painting lasts exactly as long as the left button is held.
                IsPainting = Input.GetMouseButton((int)MouseButton.LeftMouse);
                if (IsPainting)
                {
                    UpdateBrushPosition(Input.mousePosition);
                }
            }

            if (startedPainting)
            {
                //Invalidate the last bufferPos and delta to prevent jittering if we start painting on a different position
                positionBuffers[1] = positionBuffers[0];
                pixelDelta = Vector2.zero;
            }
        }
    }

    static Vector3[] worldCorners = new Vector3[4];
    private void UpdateBrushPosition(Vector2 position_world)
    {
        // Corner 0 of GetWorldCorners is bottom-left, so localPos is measured from the image
        // rect's bottom-left corner.
        imageRectTransform.GetWorldCorners(worldCorners);
        Vector3 originPos = imageRectTransform.InverseTransformPoint(worldCorners[0]);
        Vector3 brushWorldPos = imageRectTransform.InverseTransformPoint(position_world);

        if (outputImage.preserveAspect)
        {
            ratio = outputImage.mainTexture.width / (float)outputImage.mainTexture.height;
        }
        else
        {
            ratio = 1f;
        }

        // This is an aspect correction: a tall texture (ratio below 1) stretches x, and a wide one
        // stretches y; for example, 200x100 gives ratio 2, so y doubles.
        if (ratio < 1)
        {
            brushWorldPos.x /= ratio;
        }

        if (ratio > 1)
        {
            brushWorldPos.y *= ratio;
        }

        // paintingSize is overwritten with the full input rect size, not the resolution-divided
        // size, so normalized positions span 0 to 1 across the input rect.
        paintingSize = inputTransform.rect.size;

        Vector3 localPos = brushWorldPos - originPos;
        brushPosition_norm = new Vector2(localPos.x / paintingSize.x, localPos.y / paintingSize.y);

        // bufferIndex is set only to 0, so slot 0 takes the newest position and slot 1 keeps the
        // previous one for PaintLine.
        if (bufferIndex == 0)
        {
            positionBuffers[1] = positionBuffers[0];
            positionBuffers[0] = brushPosition_norm;
        }
        else
        {
            positionBuffers[1] = brushPosition_norm;
        }

        // pixelDelta is in local rect units; OnPostRender uses it to choose a point or a line, and
        // PaintLine uses it to count stamps.
        pixelDelta = localPos - (Vector3)brushPosition_pixel;
        brushPosition_pixel = localPos;
    }

    /// <summary>
    /// Unity calls this after the camera on this GameObject renders, so the brush is drawn into the
    /// mask after the camera's own pass.
    /// </summary>
    private void OnPostRender()
    {
        if (!renderTexture)
            return;

        if (!outputImage)
            return;

        if (!IsPainting)
            return;

        //Get current active texture
        var temp = RenderTexture.active;

        //Set active texture to mask render texture
        RenderTexture.active = renderTexture;
        // The brush size is the brush texture size divided by the image texture size, times
        // brushScale; for example, a 64px brush on a 512px image at scale 1 gives 0.125.
        brushSize = new Vector2(brushMaterial.mainTexture.width / imageSize.x, brushMaterial.mainTexture.height / imageSize.y) * brushScale;

        if (pixelDelta.sqrMagnitude <= float.Epsilon)
        {
            PaintPoint();
        }
        else
        {
            PaintLine();

        }

        UpdateCoverage();

        //Release the renderTexture as the active texture
        RenderTexture.active = temp;
    }

    private void PaintPoint()
    {
        // The quad is centred on the brush, in the 0 to 1 space set by GL.LoadOrtho.
        Rect brushRect = new Rect(brushPosition_norm - (brushSize * .5f), brushSize);

        GL.PushMatrix();
        GL.LoadOrtho();
        brushMaterial.SetPass(0);

        GL.Begin(GL.QUADS);
        GL.Color(Color.white);

        DrawQuad(brushRect);
        GL.End();

        GL.PopMatrix();
    }

    private void PaintLine()
    {
        GL.PushMatrix();
        GL.LoadOrtho();
        brushMaterial.SetPass(0);

        GL.Begin(GL.QUADS);
        GL.Color(Color.white);
        // The stamp count is the movement divided by the resolution divisor; for example, moving
        // 30 units at Medium gives 15 stamps. A move under the divisor gives 0 stamps. Since t
        // stays below 1, stamps run from the newest position toward the previous one without
        // reaching it.
        int brushCount = Mathf.FloorToInt(pixelDelta.magnitude / (int)resolution);

        for (int i = 0; i < brushCount; i++)
        {
            Vector2 position = Vector2.Lerp(positionBuffers[0], positionBuffers[1], i / (float)brushCount);
            Rect brushRect = new Rect(position - (brushSize * 0.5f), brushSize);
            DrawQuad(brushRect);
        }
        GL.End();
        GL.PopMatrix();
    }

    // Tell OpenGL what quad we want to draw
    private void DrawQuad(Rect positionRect)
    {
        // Each quad uses the full UV range, so the whole brush texture is drawn; vertices go
        // top-left, top-right, bottom-right, bottom-left.
        Rect UVRect = new Rect(0, 0, 1, 1);

        GL.TexCoord2(UVRect.xMin, UVRect.yMax);
        GL.Vertex3(positionRect.xMin, positionRect.yMax, 0);

        GL.TexCoord2(UVRect.xMax, UVRect.yMax);
        GL.Vertex3(positionRect.xMax, positionRect.yMax, 0);

        GL.TexCoord2(UVRect.xMax, UVRect.yMin);
        GL.Vertex3(positionRect.xMax, positionRect.yMin, 0);

        GL.TexCoord2(UVRect.xMin, UVRect.yMin);
        GL.Vertex3(positionRect.xMin, positionRect.yMin, 0);
    }

    private void UpdateCoverage()
    {
        // ReadPixels copies from RenderTexture.active, which OnPostRender has set to renderTexture
        // before calling this.
        maskTexture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0, false);
        maskTexture.Apply();

        int totalPixelCount = maskTexture.width * maskTexture.height;
        // Each pixel adds red times 1/count, so Coverage is the mean red from 0 to 1; for example,
        // 25 fully red pixels out of 100 give 0.25.
        float pixWidth = 1f / totalPixelCount;
        float total = 0f;

        // The pixel buffer is reused across frames and reallocated only when the mask grows.
        if (maskPixels == null || maskPixels.Length < totalPixelCount)
        {
            maskPixels = new Color[totalPixelCount];
        }

        int index = 0;
        for (int i = 0; i < maskTexture.height; i++)
        {
            for (int j = 0; j < maskTexture.width; j++)
            {
                maskPixels[index] = maskTexture.GetPixel(j, i);
                index++;
            }
        }
        for (int index2 = 0; index2 < totalPixelCount; index2++)
        {
            total += maskPixels[index2].r * pixWidth;
        }

        Coverage = total;
        OnCoverageChanged.Invoke(total);
    }
}
