// Plain stand-in for the Unity engine, not Unity itself: lights, particles, sound, box raycasts and UI graphics
// as values only. Nothing is drawn or heard; the start prints them.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity, spotAngle;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>An axis-aligned box, centred on its transform and sized by its scale.</summary>
    public class BoxCollider : Component { }

    public struct RaycastHit
    {
        public Vector3 point, normal;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box collider along the unbounded ray, with the point and the normal of the face hit.
        /// A ray that starts inside a box does not hit it.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (var box in Engine.Objects.Select(o => o.GetComponent<BoxCollider>()).Where(b => b != null))
            {
                Vector3 centre = box.transform.position, size = box.transform.localScale;
                float enter = 0, exit = float.PositiveInfinity;
                int face = -1;
                for (int i = 0; i < 3; i++)
                {
                    float min = centre[i] - Math.Abs(size[i]) / 2, max = centre[i] + Math.Abs(size[i]) / 2;
                    if (direction[i] == 0)
                    {
                        if (origin[i] < min || origin[i] > max)
                            exit = -1;
                        continue;
                    }
                    float t1 = (min - origin[i]) / direction[i], t2 = (max - origin[i]) / direction[i];
                    if (Math.Min(t1, t2) > enter)
                    {
                        enter = Math.Min(t1, t2);
                        face = i;
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (face < 0 || enter > exit || enter >= nearest)
                    continue;
                nearest = enter;
                var normal = new float[3];
                normal[face] = direction[face] > 0 ? -1 : 1;
                hitInfo = new RaycastHit { point = origin + direction * enter, normal = new Vector3(normal[0], normal[1], normal[2]) };
            }
            return nearest < float.PositiveInfinity;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }
}
