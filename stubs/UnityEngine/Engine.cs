// Stand-in for the Unity engine, which can't run here: the scene and the frame that the engine's
// player loop runs. The host (the example, the tests) calls Frame once a frame and Clear to empty
// the scene.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float deltaTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int yieldFrame;
            public float resumeAt;
        }

        // One frame with these mouse axes and keys held: Start once for each new component, then
        // FixedUpdate, the physics step, Update and the coroutines.
        public static void Frame(float mouseX, float mouseY, params KeyCode[] keys)
        {
            Input.NextFrame(mouseX, mouseY, keys);
            Time.frameCount++;
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                if (behaviour.started) continue;
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                Send(behaviour, "FixedUpdate");
            }
            Physics.Step(deltaTime);
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                Send(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (routines.Contains(routine) && Time.frameCount > routine.yieldFrame
                    && Time.time >= routine.resumeAt - 1e-4f && !Advance(routine))
                {
                    routines.Remove(routine);
                }
            }
        }

        // Empties the scene, its coroutines, contacts and input, and sets the game time to 0.
        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
            Physics.Clear();
            Input.NextFrame(0, 0, new KeyCode[0]);
            Input.NextFrame(0, 0, new KeyCode[0]);
            Time.frameCount = 0;
        }

        internal static List<T> Active<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component component in go.components)
                {
                    if (component is T t) found.Add(t);
                }
            }
            return found;
        }

        // Sends the message to every script of the object; messages are found by name, private or
        // public.
        internal static void SendAll(GameObject go, string message, object argument)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour) Send(component, message, argument);
            }
        }

        private static void Send(Component component, string message, params object[] arguments)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && component.gameObject.activeInHierarchy)
            {
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Advance(routine)) routines.Add(routine);
        }

        internal static void StopCoroutines(GameObject go)
        {
            routines.RemoveAll(routine => routine.owner.gameObject == go);
        }

        // Runs the routine to its next yield; false once it has ended. A null yield waits a frame,
        // WaitForSeconds waits game time.
        private static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext()) return false;
            routine.yieldFrame = Time.frameCount;
            routine.resumeAt = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }
    }
}
