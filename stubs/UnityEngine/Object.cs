// A stand-in for Unity's object model (Unity is a host these machines lack): objects, components and transforms.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Destroying a component throws here, since it is cast to GameObject; Unity removes just
        /// that component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            PlayerLoop.Destroy((GameObject)obj);
        }

        // The copy joins the scene now and starts in the next frame.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Instantiating a component throws here for the same cast; Unity copies the
            // component's whole object.
            GameObject copy = ((GameObject)(Object)original).Copy(null);
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            return (T)(Object)copy;
        }

        public static T[] FindObjectsOfType<T>() where T : class
        {
            return PlayerLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity's default, which skips them.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
        }

        public T GetComponentInParent<T>() where T : class
        {
            return GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
        }

        internal Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        // Like Unity's, a new object is made in the scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is sent here.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// An unknown tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return PlayerLoop.objects.Find(o => o.tag == tag && o.activeInHierarchy);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component component in components.Where(c => c != transform))
            {
                Component own = component.Copy(copy);
                if (own is Behaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.components.Add(own);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    // Turns only about z; a child's position is its parent's plus its own local offset.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// Unlike Unity, the parent's turn does not rotate the local offset.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }
}
