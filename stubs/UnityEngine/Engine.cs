// Stand-in for the Unity engine, which can't run here: the frame loop that the engine runs and
// the host calls, messages sent by name, and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static int frame;
        private static float time => frame * Time.deltaTime;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float wake;
        }

        // One frame with these keys held; pressed: they went down just before it.
        public static void Frame(bool pressed, params KeyCode[] held)
        {
            frame++;
            Input.NextFrame(held, pressed);
            var behaviours = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeInHierarchy))
                Send(b, "Update");
            foreach (Routine r in routines.ToArray())
            {
                // A coroutine here keeps running while its owner is inactive and ends only once
                // the owner is destroyed; Unity stops it when the object is deactivated.
                if (!objects.Contains(r.owner.gameObject))
                    routines.Remove(r);
                else if (r.frame < frame && time >= r.wake - 0.0001f && !Step(r))
                    routines.Remove(r);
            }
            // Contacts come after Update and coroutines here; Unity sends trigger and collision
            // messages from its physics step, before Update.
            Contacts();
            foreach (Object obj in destroyed)
            {
                if (obj is GameObject g)
                {
                    g.transform.SetParent(null);
                    // No OnDestroy or OnDisable message is sent here, unlike Unity.
                    Remove(g);
                }
                else if (obj is Component c)
                    c.gameObject.components.Remove(c);
            }
            destroyed.Clear();
            SceneManager.LoadPending();
        }

        internal static void Clear()
        {
            objects.Clear();
            routines.Clear();
            touching.Clear();
        }

        internal static IEnumerable<BoxCollider> Colliders()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>());
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            if (Step(r))
                routines.Add(r);
        }

        private static bool Step(Routine r)
        {
            if (!r.steps.MoveNext())
                return false;
            r.frame = frame;
            r.wake = time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
            return true;
        }

        private static void Remove(GameObject g)
        {
            objects.Remove(g);
            foreach (Transform child in g.transform)
                Remove(child.gameObject);
        }

        // Enter and exit messages to both sides of each pair of boxes that begin or stop
        // overlapping, where one side has a Rigidbody.
        private static void Contacts()
        {
            var now = new HashSet<(Collider, Collider)>();
            var boxes = Colliders().ToList();
            var moving = boxes.Select(box => box.GetComponent<Rigidbody>() != null).ToList();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (!(moving[i] || moving[j]) || !a.Overlaps(b) || !Present(a) || !Present(b))
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                        Contact(a, b, "Enter");
                }
            }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && Present(a) && Present(b))
                    Contact(a, b, "Exit");
            touching = now;
        }

        private static bool Present(Collider c)
        {
            return c.gameObject.activeInHierarchy && objects.Contains(c.gameObject) && c.gameObject.components.Contains(c);
        }

        private static void Contact(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            SendAll(a.gameObject, message, trigger ? (object)b : new Collision(b));
            SendAll(b.gameObject, message, trigger ? (object)a : new Collision(a));
        }

        private static void SendAll(GameObject obj, string message, object arg)
        {
            foreach (MonoBehaviour b in obj.components.OfType<MonoBehaviour>().ToList())
                Send(b, message, arg);
        }

        // Unity messages are found by name on the class or a base class, private ones too.
        internal static void Send(MonoBehaviour b, string message, object arg = null)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, flags);
                if (m == null)
                    continue;
                try
                {
                    m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                }
                catch (TargetInvocationException e)
                {
                    // The exception leaves Frame and stops the host; Unity logs it and goes on
                    // with the next message.
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // A scene is built again by the builder that the host registered for its name.
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string active = "";
        private static string pending;

        public static void Register(string name, Action build)
        {
            builders[name] = build;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        // As in Unity, the scene changes at the end of the frame.
        public static void LoadScene(string name)
        {
            pending = name;
        }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            Engine.Clear();
            active = pending;
            pending = null;
            builders[active]();
        }
    }
}

namespace UnityEngine.UI
{
}
