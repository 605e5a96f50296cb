// Stand-in for the Unity engine: the orthographic camera and 2D physics as point queries.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Orthographic; one screen pixel is one world unit and the screen origin lies at the camera's
    /// x, y.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;

        public static Camera main => Runtime.cameras.FirstOrDefault(c => c.isActiveAndEnabled);

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 p = transform.position;
            return new Vector3(screen.x + p.x, screen.y + p.y, screen.z + p.z);
        }

        public Ray ScreenPointToRay(Vector3 screen) => new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0)), transform.rotation * Vector3.forward);
    }

    public class Collider2D : Behaviour
    {
        public virtual bool OverlapPoint(Vector2 point) => false;

        public virtual Vector2 ClosestPoint(Vector2 point) => point;
    }

    /// <summary>
    /// An axis-aligned box of size and offset, scaled by its transform.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        void Box(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector2 centre = transform.TransformPoint(offset);
            Vector2 half = new Vector2(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)) / 2;
            min = centre - half;
            max = centre + half;
        }

        public override bool OverlapPoint(Vector2 point)
        {
            Box(out var min, out var max);
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }

        public override Vector2 ClosestPoint(Vector2 point)
        {
            Box(out var min, out var max);
            return new Vector2(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y));
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    /// <summary>
    /// The game always casts with a zero direction or along the camera's forward ray, so a cast is
    /// a query at the origin: enabled colliders of active objects under the point, nearest the
    /// camera (lowest z) first, ties newest first.
    /// </summary>
    public static class Physics2D
    {
        public const int AllLayers = -1;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = AllLayers)
        {
            foreach (var hit in RaycastAll(origin, direction, distance, layerMask))
                return hit;
            return default;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = AllLayers)
        {
            var hits = new List<Collider2D>();
            foreach (var c in Runtime.colliders)
            {
                if (c.isActiveAndEnabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(origin))
                    hits.Add(c);
            }
            return hits.OrderBy(c => c.transform.position.z).ThenByDescending(c => c.id)
                .Select(c => new RaycastHit2D { collider = c }).ToArray();
        }
    }
}
