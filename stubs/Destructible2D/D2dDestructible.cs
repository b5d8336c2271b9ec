// Stand-in for the Destructible2D asset's D2dDestructible: holds Damage and records the slices that cross it (nothing is cut).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Destructible2D
{
    public class D2dDestructible : MonoBehaviour
    {
        public struct Slice { public Vector2 start, end; public float thickness; }

        public float Damage;
        // Stand-in reader: the slices that crossed this object's shape, in order.
        public List<Slice> slices => sliceList ??= new List<Slice>();
        [NonSerialized] List<Slice> sliceList;

        // Marks the slice on each live destructible on the mask whose colliders (it and its children) the segment crosses.
        public static void SliceAll(Vector2 startPos, Vector2 endPos, float thickness, Texture2D stampTex, float hardness, int layerMask)
        {
            foreach (D2dDestructible d in FindObjectsOfType<D2dDestructible>())
            {
                if ((layerMask & (1 << d.gameObject.layer)) == 0) continue;
                foreach (Collider2D c in d.GetComponentsInChildren<Collider2D>())
                {
                    if (!SegmentCrosses(startPos, endPos, c.bounds, thickness / 2)) continue;
                    d.slices.Add(new Slice { start = startPos, end = endPos, thickness = thickness });
                    break;
                }
            }
        }

        // Segment against the box grown by pad on each side (slab test in x and y).
        static bool SegmentCrosses(Vector2 a, Vector2 b, Bounds box, float pad)
        {
            float t0 = 0, t1 = 1;
            float[] from = { a.x, a.y }, d = { b.x - a.x, b.y - a.y };
            float[] min = { box.min.x - pad, box.min.y - pad }, max = { box.max.x + pad, box.max.y + pad };
            for (int i = 0; i < 2; i++)
            {
                if (d[i] == 0) { if (from[i] < min[i] || from[i] > max[i]) return false; continue; }
                float u = (min[i] - from[i]) / d[i], v = (max[i] - from[i]) / d[i];
                if (u > v) (u, v) = (v, u);
                t0 = Math.Max(t0, u); t1 = Math.Min(t1, v);
                if (t0 > t1) return false;
            }
            return true;
        }
    }
}
