// Stand-in for the Unity engine: the host's side, which the example and the tests drive in the
// engine's place. It holds the scene, runs the frames, sends the messages, resumes coroutines,
// copies objects for Instantiate and holds the keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public static class Host
    {
        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public int Frame;       // frame of the last resume
            public float ResumeAt;  // game time a WaitForSeconds waits for
        }

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static int frame;
        private static bool loaded;

        /// <summary>
        /// Keeps a built object out of the scene: it gets no messages and no Find finds it.
        /// </summary>
        public static void Prefab(GameObject prefab)
        {
            prefab.Tree().ForEach(Leave);
        }

        /// <summary>
        /// Loads what was built: Awake, then OnEnable.
        /// </summary>
        public static void Load()
        {
            loaded = true;
            Wake(objects.ToList());
        }

        /// <summary>
        /// Holds these keys from now on and releases all others.
        /// </summary>
        public static void Hold(params KeyCode[] keys)
        {
            held.Clear();
            held.UnionWith(keys);
        }

        public static void Run(float seconds)
        {
            for (int frames = Mathf.RoundToInt(seconds / Time.deltaTime); frames > 0; frames--)
            {
                Step();
            }
        }

        /// <summary>
        /// One frame: Start, FixedUpdate, physics and triggers, Update, coroutines, animation
        /// events, LateUpdate, OnGUI.
        /// </summary>
        public static void Step()
        {
            frame++;
            for (List<MonoBehaviour> fresh; (fresh = Live().Where(b => !b.started).ToList()).Count > 0;)
            {
                foreach (MonoBehaviour behaviour in fresh)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Phase("FixedUpdate");
            Physics.Simulate();
            Phase("Update");
            foreach (Routine routine in routines.ToList())
            {
                if (routine.Frame < frame && Time.time >= routine.ResumeAt - 0.001f)
                {
                    Advance(routine);
                }
            }
            foreach (Animator animator in All<Animator>().Where(a => a.enabled))
            {
                animator.Play(Time.deltaTime);
            }
            Phase("LateUpdate");
            Phase("OnGUI");
        }

        /// <summary>
        /// Ends the scene: OnDestroy for everything, then a clean state for the next one.
        /// </summary>
        public static void End()
        {
            foreach (GameObject gameObject in objects.ToList())
            {
                gameObject.components.ForEach(Kill);
                gameObject.destroyed = true;
            }
            objects.Clear();
            routines.Clear();
            held.Clear();
            Physics.Clear();
            frame = 0;
            loaded = false;
        }

        internal static void Join(GameObject gameObject)
        {
            objects.Add(gameObject);
            gameObject.inScene = true;
        }

        internal static void Leave(GameObject gameObject)
        {
            objects.Remove(gameObject);
            gameObject.inScene = false;
        }

        internal static bool InPlay(GameObject gameObject)
        {
            return loaded && gameObject.inScene;
        }

        internal static List<GameObject> Active()
        {
            return objects.Where(g => g.activeInHierarchy).ToList();
        }

        /// <summary>
        /// The components of type T on active objects in the scene.
        /// </summary>
        internal static List<T> All<T>()
        {
            return Active().SelectMany(g => g.components).OfType<T>().ToList();
        }

        private static List<MonoBehaviour> Live()
        {
            return All<MonoBehaviour>().Where(b => b.enabled).ToList();
        }

        private static void Phase(string message)
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>
        /// Calls the named method, public or not, found on the class or its base classes.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type owner = type; method == null && owner != null; owner = owner.BaseType)
                {
                    method = owner.GetMethod(message, Members);
                }
                messages[(type, message)] = method;
            }
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }

        /// <summary>
        /// Awake (once) and then OnEnable for the behaviours of these objects that are active in
        /// a loaded scene.
        /// </summary>
        internal static void Wake(List<GameObject> gameObjects)
        {
            List<MonoBehaviour> behaviours = gameObjects.Where(g => InPlay(g) && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled))
            {
                Send(behaviour, "OnEnable");
            }
        }

        internal static void Kill(Component component)
        {
            if (component is MonoBehaviour behaviour && behaviour.awoken)
            {
                Send(behaviour, "OnDestroy");
            }
            component.destroyed = true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { Owner = owner, Body = body };
            routines.Add(routine);
            Advance(routine);
        }

        /// <summary>
        /// Runs a coroutine to its next yield; it ends with its body or its object's activity.
        /// </summary>
        private static void Advance(Routine routine)
        {
            if (!routine.Owner || !routine.Owner.gameObject.activeInHierarchy || !routine.Body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.Frame = frame;
            routine.ResumeAt = routine.Body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        /// <summary>
        /// Instantiate: copies the hierarchy with its components. Fields that point inside the
        /// original point at the copies; plain objects in fields are copied too.
        /// </summary>
        internal static T Copy<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (Component component in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
            {
                Fill(component, map);
            }
            Wake(copy.Tree());
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)component.Clone();
                map[component] = clone;
                copy.components.Add(clone);
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static void Fill(object copy, Dictionary<object, object> map)
        {
            if (copy is Array array)
            {
                for (int i = 0; !array.GetType().GetElementType().IsValueType && i < array.Length; i++)
                {
                    array.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return;
            }
            for (Type type = copy.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Members).Where(f => !f.FieldType.IsValueType))
                {
                    field.SetValue(copy, CopyValue(field.GetValue(copy), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Type)
            {
                return value;
            }
            if (value is Object || map.ContainsKey(value))
            {
                return map.TryGetValue(value, out object mapped) ? mapped : value; // engine objects outside stay shared
            }
            if (value is Delegate)
            {
                return null; // handlers are not serialized data
            }
            object copy = value is Array array ? array.Clone() : memberwiseClone.Invoke(value, null);
            map[value] = copy;
            Fill(copy, map);
            return copy;
        }
    }
}
