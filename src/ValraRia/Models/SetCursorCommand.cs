/*
 * Applies the configured cursor lock mode and visibility, then swaps in a custom cursor image.
 * Execute ignores its state, so SetCursor can call it with null.
 */
using UnityEngine;

namespace ValraRia.Models
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "Set Cursor Command", menuName = "ScriptableObject Asset/ValraRia/Delegators/Commands/Set Cursor")]
    public class SetCursorCommand : DelegatorCommandData
    {
        public Texture2D cursorTexture;
        public CursorMode cursorMode;
        /// <summary>
        /// Offset of the click point from the texture's top-left corner.
        /// </summary>
        public Vector2 hotspot = Vector2.zero;
        public CursorLockMode lockMode = CursorLockMode.Confined;
        public bool showCursor = true;

        public void SetCursor()
        {
            Execute(null);
        }

        public override void Execute(API.CommandStateCache state)
        {
            //settings.
            UnityEngine.Cursor.lockState = lockMode;
            UnityEngine.Cursor.visible = showCursor;

            // The texture is applied only when the cursor is visible and one is assigned;
            // otherwise the current cursor image is left as it was.
            if(Cursor.visible && cursorTexture != null)
            {
                //cursor
                UnityEngine.Cursor.SetCursor(cursorTexture, hotspot, cursorMode);
            }
        }
    }
}
