// Stand-in for UnityEngine (engine): textures, sprites, materials, shaders, GL, Camera, renderers, fonts, culling groups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit, Forward, DeferredLighting, DeferredShading }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    // A texture whose pixels live in a Color[] buffer, row by row from the bottom; a placeholder is blank 8x8.
    public class Texture2D : Texture
    {
        Color[] pixels;
        Texture2D() : this(8, 8) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        /// <summary>
        /// Always clamps out-of-range coordinates to the edge, where Unity clamps or repeats by the
        /// texture's wrapMode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        /// <summary>
        /// Empty: there is no GPU copy to upload, as Unity's Apply does.
        /// </summary>
        public void Apply() { }
        /// <summary>
        /// Copies at once from the active RenderTexture's buffer, ignores recalculateMipMaps, and
        /// does nothing when none is active.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            var rt = RenderTexture.active;
            if (rt == null) return;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    int dx = destX + x, dy = destY + y;
                    if (sx < rt.width && sy < rt.height && dx < width && dy < height) pixels[dy * width + dx] = rt.pixels[sy * rt.width + sx];
                }
        }
    }

    public class RenderTexture : Texture
    {
        internal Color[] pixels;
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public bool Create() { if (pixels.Length != width * height) pixels = new Color[width * height]; return true; }
        /// <summary>
        /// Keeps the pixel buffer; Unity frees the texture's GPU memory here.
        /// </summary>
        public void Release() { }
    }

    public class Sprite : Object
    {
        // A placeholder sprite (Resources.Load) shows a blank 8x8 texture.
        public Texture2D texture { get; private set; } = new Texture2D(8, 8);
        /// <summary>
        /// Rect and pivot are ignored: the sprite shows the whole texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name) { lock (ids) { if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1; return id; } }
    }

    // Keeps the properties set on it; "_MainTex" always exists.
    public class Material : Object
    {
        readonly Dictionary<int, object> props = new Dictionary<int, object>();
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; foreach (var p in source.props) props[p.Key] = p.Value; }
        public Shader shader { get; set; }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public bool HasProperty(int id) => props.ContainsKey(id) || id == Shader.PropertyToID("_MainTex");
        T Get<T>(int id, T fallback) => props.TryGetValue(id, out var v) ? (T)v : fallback;
        public void SetFloat(int id, float v) => props[id] = v;
        public void SetColor(string name, Color v) => props[Shader.PropertyToID(name)] = v;
        public Texture GetTexture(string name) => Get<Texture>(Shader.PropertyToID(name), null);
        public void SetTexture(int id, Texture v) => props[id] = v;
        public void SetTexture(string name, Texture v) => SetTexture(Shader.PropertyToID(name), v);
        /// <summary>
        /// Always true and binds nothing.
        /// </summary>
        public bool SetPass(int pass) => true;
    }

    // Immediate mode: quads drawn between Begin(QUADS) and End are filled into RenderTexture.active
    // (coordinates 0..1 after LoadOrtho) with the current colour.
    public static class GL
    {
        public const int QUADS = 7;
        static readonly List<Vector3> verts = new List<Vector3>();
        static UnityEngine.Color color = UnityEngine.Color.white;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) => verts.Clear();
        public static void Color(UnityEngine.Color c) => color = c;
        /// <summary>
        /// Ignored: quads are filled with flat colour, never textured.
        /// </summary>
        public static void TexCoord2(float x, float y) { }
        public static void Vertex3(float x, float y, float z) => verts.Add(new Vector3(x, y, z));
        public static void End()
        {
            var rt = RenderTexture.active;
            for (int q = 0; rt != null && q + 3 < verts.Count; q += 4)
            {
                float x0 = 1, y0 = 1, x1 = 0, y1 = 0;
                // Each quad fills the pixel box around its four vertices, so a rotated or skewed
                // quad covers more than Unity would draw. The colour overwrites pixels whatever
                // the material's blending.
                for (int i = q; i < q + 4; i++) { x0 = Math.Min(x0, verts[i].x); x1 = Math.Max(x1, verts[i].x); y0 = Math.Min(y0, verts[i].y); y1 = Math.Max(y1, verts[i].y); }
                int px0 = Math.Max(0, (int)(x0 * rt.width)), px1 = Math.Min(rt.width, (int)Math.Ceiling(x1 * rt.width));
                int py0 = Math.Max(0, (int)(y0 * rt.height)), py1 = Math.Min(rt.height, (int)Math.Ceiling(y1 * rt.height));
                for (int y = py0; y < py1; y++) for (int x = px0; x < px1; x++) rt.pixels[y * rt.width + x] = color;
            }
            verts.Clear();
        }
        /// <summary>
        /// clearDepth is ignored, as there is no depth buffer.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, UnityEngine.Color backgroundColor)
        {
            if (clearColor && RenderTexture.active != null) Array.Fill(RenderTexture.active.pixels, backgroundColor);
        }
    }

    public class Camera : Behaviour
    {
        // The enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in FindObjectsOfType<Camera>())
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (c.gameObject.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public int cullingMask { get; set; } = -1;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float depth { get; set; }
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public RenderTexture targetTexture { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
        [Obsolete] public bool hdr { get; set; }
        // Orthographic mapping seen along +z, ignoring the camera's rotation.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            // Treats every camera as orthographic, even with orthographic false, and ignores the
            // camera's rect; Unity projects through the perspective frustum in that case.
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            var p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2f * w, p.y + (v.y - 0.5f) * 2f * h, p.z + v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        bool instanced;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        // Per-renderer copies made on first access, as Unity does.
        public Material[] materials
        {
            get { if (!instanced) { mats = Array.ConvertAll(mats, m => m == null ? null : new Material(m)); instanced = true; } return mats; }
            set { mats = value; instanced = true; }
        }
        public Material material { get => materials.Length > 0 ? mats[0] : null; set => materials = new[] { value }; }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class TrailRenderer : Renderer { }

    public class Font : Object { }

    /// <summary>
    /// Discards its text, unlike Unity, which keeps it in GUIContent.text.
    /// </summary>
    public class GUIContent { public GUIContent(string text) { } }

    public struct BoundingSphere
    {
        public Vector3 position;
        public float radius;
        public BoundingSphere(Vector3 pos, float rad) { position = pos; radius = rad; }
    }
    public struct CullingGroupEvent
    {
        public int index { get; set; }
        public bool isVisible { get; set; }
        public bool wasVisible { get; set; }
        public int currentDistance { get; set; }
        public bool hasBecomeVisible => isVisible && !wasVisible;
        public bool hasBecomeInvisible => !isVisible && wasVisible;
    }
    // Each frame's end, every sphere of the first count gets its distance band (how many bounding distances its
    // nearest point, seen from the reference point, lies at or beyond) and its visibility (inside the target camera's
    // box where one is set, else true); a sphere whose band or visibility changed raises onStateChanged.
    public class CullingGroup : IDisposable
    {
        public delegate void StateChanged(CullingGroupEvent sphere);
        public StateChanged onStateChanged;
        public bool enabled { get; set; } = true;
        public Camera targetCamera { get; set; }
        BoundingSphere[] spheres = new BoundingSphere[0];
        float[] distances = new float[0];
        int[] bands = new int[0];
        bool[] visible = new bool[0];
        Vector3 point;
        Transform pointTransform;

        public CullingGroup() { PlayerLoop.FrameEnded += Cull; }
        public void SetBoundingSpheres(BoundingSphere[] array) { spheres = array; }
        public void SetBoundingSphereCount(int count) { Array.Resize(ref bands, count); Array.Resize(ref visible, count); }
        public void SetBoundingDistances(float[] distances) { this.distances = (float[])distances.Clone(); }
        public void SetDistanceReferencePoint(Vector3 point) { this.point = point; pointTransform = null; }
        public void SetDistanceReferencePoint(Transform transform) { pointTransform = transform; }
        public void Dispose() { PlayerLoop.FrameEnded -= Cull; }

        void Cull()
        {
            if (!enabled) return;
            var from = pointTransform ? pointTransform.position : point;
            for (int i = 0; i < bands.Length && i < spheres.Length; i++)
            {
                var s = spheres[i];
                float near = Vector3.Distance(from, s.position) - s.radius;
                int band = 0;
                while (band < distances.Length && near >= distances[band]) band++;
                bool seen = !targetCamera || Seen(targetCamera, s);
                if (band == bands[i] && seen == visible[i]) continue;
                var e = new CullingGroupEvent { index = i, isVisible = seen, wasVisible = visible[i], currentDistance = band };
                bands[i] = band;
                visible[i] = seen;
                try { onStateChanged?.Invoke(e); } catch (Exception x) { Debug.LogException(x); }
            }
        }

        // The camera's box as ViewportToWorldPoint maps it: half height orthographicSize, from near to far along +z.
        static bool Seen(Camera c, BoundingSphere s)
        {
            var p = c.transform.position;
            float h = c.orthographicSize, w = h * Screen.width / Screen.height, r = s.radius;
            return Math.Abs(s.position.x - p.x) <= w + r && Math.Abs(s.position.y - p.y) <= h + r
                && s.position.z + r >= p.z + c.nearClipPlane && s.position.z - r <= p.z + c.farClipPlane;
        }
    }

    // A placeholder camera: a blank 640x480 frame until the device part (stubs/QR/WebCam.cs) reads an image.
    public partial class WebCamTexture : Texture
    {
        public WebCamTexture() { width = 640; height = 480; }
        /// <summary>
        /// Fixed at 0 and false; Unity reports the device's rotation and mirroring.
        /// </summary>
        public int videoRotationAngle => 0;
        public bool videoVerticallyMirrored => false;
    }
}
