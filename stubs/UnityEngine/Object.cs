// Stand-in for the Unity engine: the object model (objects, game objects, components, behaviours,
// transforms). Plain: only what the game's scripts and the host call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public string name // a component's name is its game object's
        {
            get => this is Component component ? component.gameObject.name : objectName;
            set
            {
                if (this is Component component)
                {
                    component.gameObject.name = value;
                }
                else
                {
                    objectName = value;
                }
            }
        }

        /// <summary>
        /// Only this conversion checks destroyed; with no == overload here, a destroyed object
        /// still compares unequal to null, unlike Unity, where == null becomes true.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed; // a destroyed object counts as missing
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Host.Copy(original);
        }

        /// <summary>
        /// Removal happens at once here, so the object is gone for the rest of the caller's code,
        /// whereas Unity destroys it later in the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                Host.Kill(component);
                return;
            }
            GameObject gameObject = (GameObject)obj;
            foreach (GameObject part in gameObject.Tree())
            {
                part.components.ForEach(Host.Kill);
                part.destroyed = true;
                Host.Leave(part);
            }
            gameObject.transform.parent?.children.Remove(gameObject.transform);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.All<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal bool inScene;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.Join(this);
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Objects that become active get Awake (the first time) and OnEnable; those that stop
        /// being active get OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            List<GameObject> tree = Tree();
            List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
            active = value;
            List<GameObject> changed = tree.Where((g, i) => g.activeInHierarchy != before[i]).ToList();
            if (value)
            {
                Host.Wake(changed);
                return;
            }
            foreach (MonoBehaviour behaviour in changed.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.enabled && Host.InPlay(this))
                {
                    Host.Send(behaviour, "OnDisable");
                }
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// No Awake or OnEnable is sent for the new component here, while Unity calls them at once
        /// when adding to an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Host.Send(behaviour, methodName);
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag nothing carries gives null, as in Unity, but Unity throws for a tag that is
            // not defined.
            return Host.Active().FirstOrDefault(g => g.tag == tag);
        }

        internal List<GameObject> Tree()
        {
            List<GameObject> tree = new List<GameObject> { this };
            foreach (Transform child in transform.children)
            {
                tree.AddRange(child.gameObject.Tree());
            }
            return tree;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        /// <summary>
        /// Turning on or off on an active object in play sends OnEnable or OnDisable.
        /// </summary>
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (this is MonoBehaviour behaviour && gameObject.activeInHierarchy && Host.InPlay(gameObject))
                {
                    Host.Send(behaviour, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 localEulerAngles => localRotation.eulerAngles;

        /// <summary>
        /// Setting the parent keeps the world pose.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform Find(string childName)
        {
            // Only direct children are matched, by exact name; Unity also accepts a
            // slash-separated path through the hierarchy.
            return children.Find(c => c.name == childName);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void LookAt(Transform target)
        {
            Vector3 direction = (target.position - position).normalized;
            if (direction != Vector3.zero)
            {
                rotation = Quaternion.Euler(-Mathf.Asin(direction.y) * Mathf.Rad2Deg, Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0);
            }
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers); // about the local axes
        }
    }
}
