// A stand-in for the Unity engine's API, not the engine: rendering, physics, camera and events, as far as
// the scripts use them (see README.md). Nothing is drawn: the example prints what the scene shows.
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color;
    }

    public class Camera : Component
    {
        /// <summary>
        /// Screen coordinates are taken as world offsets from the camera, unlike Unity, which maps
        /// pixel coordinates through the camera's projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3(position.x, position.y, 0);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size;

        internal bool Holds(Vector2 p) =>
            System.MathF.Abs(p.x - transform.position.x) <= size.x / 2 && System.MathF.Abs(p.y - transform.position.y) <= size.y / 2;

        // Where a ray first enters this box, or null when it does not.
        internal float? Entry(Vector2 origin, Vector2 direction)
        {
            float near = 0, far = float.MaxValue;
            float[] o = { origin.x, origin.y }, d = { direction.x, direction.y }, c = { transform.position.x, transform.position.y }, h = { size.x / 2, size.y / 2 };
            for (int i = 0; i < 2; i++)
            {
                if (d[i] == 0)
                {
                    if (System.MathF.Abs(o[i] - c[i]) > h[i]) return null;
                    continue;
                }
                float t1 = (c[i] - h[i] - o[i]) / d[i], t2 = (c[i] + h[i] - o[i]) / d[i];
                near = System.MathF.Max(near, System.MathF.Min(t1, t2));
                far = System.MathF.Min(far, System.MathF.Max(t1, t2));
            }
            return near <= far ? near : null;
        }
    }

    public struct RaycastHit2D
    {
        public Transform transform;
        public Vector2 point;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            direction /= direction.magnitude;
            // Colliders that hold the origin are skipped, unlike Unity, whose default setting lets
            // a ray hit the collider it starts in.
            var hit = Object.FindObjectsOfType<BoxCollider2D>().Where(c => !c.Holds(origin))
                .Select(c => (c, t: c.Entry(origin, direction))).Where(h => h.t != null).OrderBy(h => h.t).FirstOrDefault();
            return hit.c ? new RaycastHit2D { transform = hit.c.transform, point = origin + direction * hit.t.Value } : new RaycastHit2D();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData { }
}

namespace UnityEngine.UI
{
    // AppBrain.cs names this namespace; the scripts use nothing in it.
    class Namespace { }
}
