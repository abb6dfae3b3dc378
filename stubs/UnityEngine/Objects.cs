// Stand-in for the Unity engine, which can't run here: objects, components and coroutines,
// with only the members that the game calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed object does not compare equal to null here, unlike Unity's overloaded ==.
    /// </summary>
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Clone(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            return copy;
        }

        // As in Unity, the object goes at the end of the frame.
        public static void Destroy(Object obj)
        {
            Engine.destroyed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when assigning a tag that is not
        /// defined.
        /// </summary>
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable message is sent here, unlike Unity.
            active = value;
            if (activeInHierarchy)
                Awaken();
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Attach(new T());
            if (c is MonoBehaviour b && activeInHierarchy)
                b.Awaken();
            return c;
        }

        private T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // Awake runs once, when the object is first active in the hierarchy.
        private void Awaken()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b)
                    b.Awaken();
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf)
                    child.gameObject.Awaken();
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            foreach (Component c in components)
                if (!(c is Transform))
                    copy.Attach(c.Copy());
            foreach (Transform child in transform)
                child.gameObject.Clone(copy.transform);
            copy.SetActive(active);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found)
                    return found;
            return null;
        }

        /// <summary>
        /// Fields that point at other objects in the copied hierarchy still point at the originals
        /// here; Unity's Instantiate redirects them to the copies.
        /// </summary>
        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    // Positions only: the game uses no rotation or scale.
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Keeps the world position, as Unity does.
        public void SetParent(Transform new_parent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = new_parent;
            new_parent?.children.Add(this);
            position = world;
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        internal void Awaken()
        {
            if (awoken)
                return;
            awoken = true;
            Engine.Send(this, "Awake");
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            values[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            values[name] = value;
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// Any active object with a Camera counts here; Unity returns only an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject obj in Engine.objects)
                    if (obj.activeInHierarchy && obj.GetComponent<Camera>() is Camera found)
                        return found;
                return null;
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    // There is no sound device here: a clip that would play prints one line.
    public static class AudioSource
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            System.Console.WriteLine("sound: " + clip.name);
        }
    }
}
