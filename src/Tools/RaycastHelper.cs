/*
 * Finds a component of type T on a 2D collider under a point, using a zero-length ray; null means
 * no match.
 */
using UnityEngine;


namespace Quavelia.PostPoners.Tools
{
    public static class RaycastHelper
    {
        public static T Raycast2DComponent<T>(Vector2 position)
            where T : Component
        {
            var hit = Physics2D.Raycast(position, Vector2.zero);
            if (hit.collider)
            {
                // Only the first hit is checked, so a T on another collider there is missed.
                return hit.collider.GetComponent<T>();
            }
            return null;
        }

        public static T Raycast2DAllComponent<T>(Vector2 position)
            where T : Component
        {
            var hits = Physics2D.RaycastAll(position, Vector2.zero);
            foreach (var hit in hits)
            {
                T returnComponent = hit.collider.GetComponent<T>();
                if (returnComponent)
                    return returnComponent;
            }
            return null;
        }

    }
}
