// A stand-in for the game engine (see README.md): box colliders and the casts against them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // The world axis-aligned box around the transformed one.
        public override Bounds bounds
        {
            get
            {
                Bounds box = new Bounds { min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue };
                for (int corner = 0; corner < 8; corner++)
                {
                    Vector3 local = center + Vector3.Scale(size / 2, new Vector3(corner % 2 * 2 - 1, corner / 2 % 2 * 2 - 1, corner / 4 * 2 - 1));
                    Vector3 world = transform.TransformPoint(local);
                    box.min = Vector3.Min(box.min, world);
                    box.max = Vector3.Max(box.max, world);
                }
                return box;
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) { return Array.IndexOf(Host.LayerNames, layerName); }
    }

    public static class Physics
    {
        // Every layer but Ignore Raycast (2).
        const int kDefaultRaycastLayers = ~4;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = kDefaultRaycastLayers)
        {
            hitInfo = Cast(new Ray(origin, direction), 0, maxDistance, layerMask).FirstOrDefault();
            return hitInfo.collider != null;
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo)
        {
            hitInfo = Cast(ray, radius, Mathf.Infinity, kDefaultRaycastLayers).FirstOrDefault();
            return hitInfo.collider != null;
        }

        // The rest of the buffer stays as it was.
        public static int SphereCastNonAlloc(Ray ray, float radius, RaycastHit[] results)
        {
            List<RaycastHit> hits = Cast(ray, radius, Mathf.Infinity, kDefaultRaycastLayers);
            int count = Math.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, count);
            return count;
        }

        // Nearest first. The sphere widens each box by its radius; a collider that holds the
        // origin is not hit.
        static List<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                Bounds box = collider.bounds;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float from = ray.origin[axis], step = ray.direction[axis];
                    // Widening each axis separately gives a box with square corners, so a sphere
                    // passing close by an edge or corner can count as a hit here where Unity's
                    // exact sphere sweep would miss it.
                    float low = box.min[axis] - radius, high = box.max[axis] + radius;
                    if (step == 0)
                    {
                        if (from < low || from > high)
                            exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (low - from) / step, t2 = (high - from) / step;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter >= 0 && enter <= exit && enter <= maxDistance)
                    hits.Add(new RaycastHit { collider = collider, distance = enter, point = ray.origin + ray.direction * enter });
            }
            return hits.OrderBy(hit => hit.distance).ToList();
        }
    }
}
