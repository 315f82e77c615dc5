/*
 * A command asset that copies its inspector settings onto the Camera found through the command
 * state each time Execute runs. Nothing happens when the state or the camera is missing.
 */
using UnityEngine;
using ValraRia.API;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Configure Camera", menuName = "ScriptableObject Asset/ValraRia/Commands/Configure Camera")]
    public class ConfigureCameraCommandData : DelegatorCommandData
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.1922f, 0.302f, 0.475f, 0.000f);

        /// <summary>
        /// Has no initializer, so a new asset starts with value 0, which selects no layers until it
        /// is set in the inspector.
        /// </summary>
        public LayerMask cullingMask;
        public ProjectionType projection;

        /// <summary>
        /// Applied only in perspective mode; size is applied only in orthographic mode.
        /// </summary>
        [Range(1, 179)]
        public float fieldOfView = 60f;
        public float size = 5f;

        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        /// <summary>
        /// Normalized viewport; the default covers the whole screen.
        /// </summary>
        public Rect viewportRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        public float depth = -1f;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public RenderTexture targetTexture;
        public bool occlusionCulling = true;
        public bool highDynamicRange;
        public int targetDisplay = 0;
        public enum ProjectionType
        {
            Perspective,
            Orthographic
        }
        public override void Execute(CommandStateCache state)
        {
            if (state == null)
                return;
            var c = state.GetComponent<Camera>();
            if (c == null)
                return;
            c.clearFlags = clearFlags;
            c.backgroundColor = backgroundColor;
            c.cullingMask = cullingMask.value;
            // Projection decides which one of size and field of view is written; the camera keeps
            // its current value for the other.
            c.orthographic = projection == ProjectionType.Orthographic;
            if (c.orthographic)
                c.orthographicSize = size;
            else
                c.fieldOfView = fieldOfView;

            c.nearClipPlane = nearClipPlane;
            c.farClipPlane = farClipPlane;
            c.rect = viewportRect;
            c.depth = depth;
            c.renderingPath = renderingPath;
            c.targetTexture = targetTexture;
            c.useOcclusionCulling = occlusionCulling;
            c.hdr = highDynamicRange;
        }
    }
}
