// Stand-in for the Unity engine (UnityEngine): 2D bodies and colliders. It runs no physics
// simulation: bodies keep what they are given, and a raycast tests the scene's boxes.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Position and rotation (degrees about z) are its transform's.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        bool sleeping;
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public float rotation
        {
            get
            {
                var q = transform.rotation;
                return 2 * MathF.Atan2(q.z, q.w) * 180 / MathF.PI;
            }
            set { transform.rotation = new Quaternion(0, 0, MathF.Sin(value * MathF.PI / 360), MathF.Cos(value * MathF.PI / 360)); }
        }

        public void MovePosition(Vector2 position)
        {
            this.position = position;
        }

        public void MoveRotation(float angle)
        {
            rotation = angle;
        }

        public void AddForce(Vector2 force)
        {
            velocity += force / mass * Time.fixedDeltaTime;
        }

        public void AddTorque(float torque)
        {
            angularVelocity += torque * Time.fixedDeltaTime;
        }

        public void Sleep()
        {
            sleeping = true;
        }

        public void WakeUp()
        {
            sleeping = false;
        }

        public bool IsSleeping()
        {
            return sleeping;
        }
    }

    public class Collider2D : Component
    {
    }

    /// <summary>
    /// A box of size round its transform's position.
    /// </summary>
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// How far along the ray it enters the box, or infinity when it misses.
        /// </summary>
        internal float Entry(Vector2 origin, Vector2 direction)
        {
            var center = (Vector2)transform.position;
            float near = 0, far = float.PositiveInfinity;
            return Slab(origin.x, direction.x, center.x - size.x / 2, center.x + size.x / 2, ref near, ref far)
                && Slab(origin.y, direction.y, center.y - size.y / 2, center.y + size.y / 2, ref near, ref far)
                ? near : float.PositiveInfinity;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0)
            {
                return origin >= min && origin <= max;
            }
            var t1 = (min - origin) / direction;
            var t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>
        /// The nearest box within distance along the ray whose object's layer is in the mask.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            direction = direction / MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            var nearest = distance;
            var boxes = GameObject.scene.Where(o => (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components.OfType<BoxCollider2D>());
            foreach (var box in boxes)
            {
                var entry = box.Entry(origin, direction);
                if (entry <= nearest)
                {
                    nearest = entry;
                    hit.collider = box;
                }
            }
            return hit;
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// The engine's built-in layers, and layer 8, Terrain, as the game's settings name it.
        /// </summary>
        static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Terrain" };

        public static int GetMask(params string[] names)
        {
            var mask = 0;
            foreach (var name in names)
            {
                var layer = Array.IndexOf(layerNames, name);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    public struct ContactPoint2D
    {
    }

    public class Collision2D
    {
    }
}
