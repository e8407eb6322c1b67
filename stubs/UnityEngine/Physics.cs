// Stand-in for the Unity engine, which can't run here: rigid bodies, box colliders along the world
// axes, trigger and collision messages, raycasts and layers, only the members that the scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    // A box along the world axes around the object's position.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal float[] Min() => Corner(-0.5f);

        internal float[] Max() => Corner(0.5f);

        private float[] Corner(float side)
        {
            Vector3 c = transform.position + center + size * side;
            return new[] { c.x, c.y, c.z };
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Transform transform;
    }

    public static class LayerMask
    {
        private static readonly string[] names = new string[32];

        // The host names its layers, as the project's settings do in the editor.
        public static void NameLayer(int layer, string name)
        {
            names[layer] = name;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = System.Array.IndexOf(names, layerName);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics
    {
        private static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        // the pairs of colliders that overlapped in the last step
        private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);
        }

        // The nearest hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            foreach (RaycastHit hit in RaycastAll(origin, direction, maxDistance, layerMask))
            {
                if (hitInfo.transform == null || hit.distance < hitInfo.distance) hitInfo = hit;
            }
            return hitInfo.transform != null;
        }

        // Every active box on the mask's layers, triggers too, that the ray enters within the
        // distance; a ray that starts inside a box does not hit it.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = -1)
        {
            Vector3 d = direction.normalized;
            float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z };
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (BoxCollider box in Engine.Active<BoxCollider>())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                float[] min = box.Min(), max = box.Max();
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                Vector3 normal = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    if (System.Math.Abs(v[i]) < 1e-8f)
                    {
                        if (o[i] < min[i] || o[i] > max[i]) exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (min[i] - o[i]) / v[i], t2 = (max[i] - o[i]) / v[i];
                    if (System.Math.Min(t1, t2) > enter)
                    {
                        enter = System.Math.Min(t1, t2);
                        float[] n = new float[3];
                        n[i] = v[i] > 0 ? -1 : 1;
                        normal = new Vector3(n[0], n[1], n[2]);
                    }
                    exit = System.Math.Min(exit, System.Math.Max(t1, t2));
                }
                if (enter >= 0 && enter <= exit && enter <= maxDistance)
                {
                    hits.Add(new RaycastHit { point = origin + d * enter, normal = normal, distance = enter, transform = box.transform });
                }
            }
            return hits.ToArray();
        }

        // Moves the bodies, then sends the messages of the pairs of boxes that overlap, where one
        // side has a Rigidbody: a trigger on either side gives OnTriggerEnter and OnTriggerExit;
        // two solid boxes push the body out and give OnCollisionEnter, then OnCollisionStay.
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in Engine.Active<Rigidbody>())
            {
                if (body.useGravity) body.velocity += gravity * deltaTime;
                body.transform.position += body.velocity * deltaTime;
            }

            List<BoxCollider> boxes = Engine.Active<BoxCollider>();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (a.GetComponent<Rigidbody>() == null)
                    {
                        (a, b) = (b, a);
                    }
                    Rigidbody body = a.GetComponent<Rigidbody>();
                    if (body == null || a.gameObject == b.gameObject || !a.gameObject.activeInHierarchy
                        || !b.gameObject.activeInHierarchy) continue;
                    float overlap = Overlap(a, b, out int axis);
                    if (overlap < -1e-4f) continue;

                    now.Add((a, b));
                    bool entered = !touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (!entered) continue;
                        Engine.SendAll(a.gameObject, "OnTriggerEnter", b);
                        Engine.SendAll(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Vector3 point = PushOut(body, a, b, axis, overlap);
                        string message = entered ? "OnCollisionEnter" : "OnCollisionStay";
                        Engine.SendAll(a.gameObject, message, NewCollision(b.gameObject, point));
                        Engine.SendAll(b.gameObject, message, NewCollision(a.gameObject, point));
                    }
                }
            }

            foreach ((BoxCollider a, BoxCollider b) in touching)
            {
                if (now.Contains((a, b)) || !(a.isTrigger || b.isTrigger)
                    || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                Engine.SendAll(a.gameObject, "OnTriggerExit", b);
                Engine.SendAll(b.gameObject, "OnTriggerExit", a);
            }
            touching = now;
        }

        internal static void Clear()
        {
            touching.Clear();
        }

        // The least overlap of the two boxes over the three axes, negative when they are apart.
        private static float Overlap(BoxCollider a, BoxCollider b, out int axis)
        {
            float[] aMin = a.Min(), aMax = a.Max(), bMin = b.Min(), bMax = b.Max();
            float least = float.PositiveInfinity;
            axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float overlap = System.Math.Min(aMax[i], bMax[i]) - System.Math.Max(aMin[i], bMin[i]);
                if (overlap < least)
                {
                    least = overlap;
                    axis = i;
                }
            }
            return least;
        }

        // Pushes the body's box out of the other along the axis of least overlap and cancels its
        // velocity into the surface; gives the other box's point nearest the body's centre.
        private static Vector3 PushOut(Rigidbody body, BoxCollider box, BoxCollider other, int axis, float overlap)
        {
            float[] aMin = box.Min(), aMax = box.Max(), bMin = other.Min(), bMax = other.Max();
            float[] n = new float[3], nearest = new float[3];
            n[axis] = aMin[axis] + aMax[axis] >= bMin[axis] + bMax[axis] ? 1 : -1;
            Vector3 normal = new Vector3(n[0], n[1], n[2]);
            if (overlap > 0) body.transform.position += normal * overlap;
            float into = Vector3.Dot(body.velocity, normal);
            if (into < 0) body.velocity -= normal * into;

            aMin = box.Min();
            aMax = box.Max();
            for (int i = 0; i < 3; i++)
            {
                nearest[i] = Mathf.Clamp((aMin[i] + aMax[i]) / 2, bMin[i], bMax[i]);
            }
            return new Vector3(nearest[0], nearest[1], nearest[2]);
        }

        private static Collision NewCollision(GameObject other, Vector3 point)
        {
            return new Collision { gameObject = other, contacts = new[] { new ContactPoint { point = point } } };
        }
    }
}
