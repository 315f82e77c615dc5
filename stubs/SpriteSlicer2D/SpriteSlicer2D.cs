// Stand-in for SpriteSlicer2D (sprite-slicing asset): SliceSprite cuts a sprite's GameObject into two pieces along a line.
using System.Collections.Generic;
using UnityEngine;

public class SpriteSlicer2DSliceInfo
{
    public List<GameObject> ChildObjects = new List<GameObject>();
}

public static class SpriteSlicer2D
{
    // A line that crosses the sprite's bounds splits it in two: each half becomes a new GameObject beside the source
    // (sprite, own material, a box collider over its half, a rigidbody), pushed apart across the cut.
    public static void SliceSprite(Vector2 start, Vector2 end, GameObject sprite, bool destroySource, ref List<SpriteSlicer2DSliceInfo> hits)
    {
        var col = sprite.GetComponent<Collider2D>();
        Bounds b = col != null ? col.bounds : new Bounds(sprite.transform.position, sprite.transform.lossyScale);
        Vector2 dir = (end - start).normalized, n = new Vector2(-dir.y, dir.x), c = b.center;
        float half = Mathf.Abs(n.x) * b.extents.x + Mathf.Abs(n.y) * b.extents.y;
        if (dir.sqrMagnitude == 0f || Mathf.Abs((c.x - start.x) * n.x + (c.y - start.y) * n.y) >= half) return;
        var src = sprite.GetComponent<SpriteRenderer>();
        var info = new SpriteSlicer2DSliceInfo();
        foreach (float side in new[] { 1f, -1f })
        {
            var piece = new GameObject(sprite.name + (side > 0 ? " slice A" : " slice B")) { layer = sprite.layer };
            piece.transform.SetParent(sprite.transform.parent, false);
            piece.transform.position = (Vector3)(c + n * (side * half * 0.5f)) + new Vector3(0, 0, b.center.z);
            piece.transform.rotation = sprite.transform.rotation;
            var r = piece.AddComponent<SpriteRenderer>();
            r.material = src != null && src.material != null ? new Material(src.material) : new Material((Shader)null);
            if (src != null) { r.sprite = src.sprite; r.color = src.color; r.sortingOrder = src.sortingOrder; r.sortingLayerName = src.sortingLayerName; }
            piece.AddComponent<BoxCollider2D>().size = new Vector2(b.size.x, b.size.y) * 0.5f;
            piece.AddComponent<Rigidbody2D>();
            info.ChildObjects.Add(piece);
        }
        (hits ??= new List<SpriteSlicer2DSliceInfo>()).Add(info);
        if (destroySource) Object.Destroy(sprite);
    }
}
