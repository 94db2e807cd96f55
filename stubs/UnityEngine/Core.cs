// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform and the inspector attributes): plain, with only the members that the
// game's scripts and the start use. Unity is not on these machines; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// A new instance of each component, its fields copied as Unity serialises them, and
        /// references into the original's tree pointed at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null, bool worldPositionStays = true)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map, true);
            foreach (var pair in map)
            {
                Engine.CopyFields(pair.Key, pair.Value, map);
            }
            copy.name = original.name + "(Clone)";
            // Without a third argument the copy keeps its world position here, while Unity's
            // Instantiate given only a parent keeps the local position instead.
            if (parent != null)
            {
                copy.transform.SetParent(parent, worldPositionStays);
            }
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map, bool root)
        {
            var copy = new GameObject(original.name, root);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1))
            {
                var made = (Component)Activator.CreateInstance(c.GetType());
                made.gameObject = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, map, false).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        public static void Destroy(Object obj) => Engine.Destroy(obj);
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "New Game Object") : this(name, true) { }

        internal GameObject(string name, bool root)
        {
            this.name = name;
            components.Add(new RectTransform { gameObject = this });
            if (root)
            {
                Engine.Roots.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// scripts, which this stub never calls.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>Active itself, under active parents, in the loaded scene (a prefab never is).</summary>
        public bool activeInHierarchy => activeSelf && !destroyed &&
            (transform.parent == null ? Engine.Roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T[] GetComponentsInChildren<T>() where T : class =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invoke(this, methodName, time, repeatRate);
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        public Vector3 position
        {
            // Only the parents' positions are added; Unity's world position also applies each
            // parent's rotation and scale, so the two differ once a parent is rotated or scaled.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this);
            else Engine.Roots.Remove(gameObject);
            parent = p;
            if (p != null) p.children.Add(this);
            else Engine.Roots.Add(gameObject);
            if (worldPositionStays) position = world;
        }

        public void SetAsLastSibling()
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Add(this);
        }

        /// <summary>
        /// Adds axis times angle to the Euler angles; Unity rotates about the axis, which matches
        /// this only for a single unit axis such as (0, 1, 0).
        /// </summary>
        public void Rotate(Vector3 axis, float angle) => localEulerAngles = localEulerAngles + new Vector3(axis.x * angle, axis.y * angle, axis.z * angle);
    }

    /// <summary>Every object carries one, as UI objects do; anchoredPosition is its local x and y.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
