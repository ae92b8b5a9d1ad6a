using UnityEngine;

public static class MeshExtension
{
    /// <summary>
    /// The mesh's bounds under the transform, in world units: the size follows the transform's
    /// scale along its own x and y axes, the position is the world centre of the bounds.
    /// </summary>
    public static Rect ToRect(this Mesh mesh, Transform transform)
    {
        Bounds bounds = mesh.bounds;
        Vector3 scale = transform.lossyScale;
        float width = Mathf.Abs(bounds.size.x * scale.x);
        float height = Mathf.Abs(bounds.size.y * scale.y);
        Vector3 center = transform.TransformPoint(bounds.center);
        return new Rect(center.x - width / 2, center.y - height / 2, width, height);
    }
}
