// Stand-in for Unity's player loop, the host side of the engine stand-in: the example and the
// tests load scenes through it and step the frames; it sends the message methods (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) as Unity does and copies
// hierarchies for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool loading;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string sceneToLoad;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static string activeScene = "";

        /// <summary>
        /// Registers the code that builds a scene, as a scene file would hold it.
        /// </summary>
        public static void AddScene(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        /// <summary>
        /// Destroys every loaded object, then builds the scene and wakes its objects in the order
        /// they were made, so each field is set before its Awake runs.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            destroyQueue.AddRange(objects);
            DestroyQueued();
            activeScene = sceneName;
            int first = objects.Count;
            loading = true;
            try
            {
                scenes[sceneName]();
            }
            finally
            {
                loading = false;
            }
            foreach (var go in objects.GetRange(first, objects.Count - first))
            {
                if (go.transform.parent == null)
                {
                    Refresh(go);
                }
            }
        }

        internal static void RequestScene(string sceneName)
        {
            sceneToLoad = sceneName;
        }

        /// <summary>
        /// One frame: Start for what has not started, Update, LateUpdate, then the destroys and a
        /// requested scene load.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (var component in LiveBehaviours())
            {
                if (component.live && !component.started)
                {
                    component.started = true;
                    Send(component, "Start");
                }
            }
            foreach (var component in LiveBehaviours())
            {
                if (component.live && component.started)
                {
                    Send(component, "Update");
                }
            }
            foreach (var component in LiveBehaviours())
            {
                if (component.live && component.started)
                {
                    Send(component, "LateUpdate");
                }
            }
            DestroyQueued();
            Input.EndFrame();
            if (sceneToLoad != null)
            {
                string sceneName = sceneToLoad;
                sceneToLoad = null;
                LoadScene(sceneName);
            }
        }

        static List<Component> LiveBehaviours()
        {
            var list = new List<Component>();
            foreach (var go in objects.ToArray())
            {
                foreach (var component in go.components)
                {
                    if (component is MonoBehaviour && component.live)
                    {
                        list.Add(component);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Every object made and not destroyed, in the order made.
        /// </summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return objects.ToArray(); }
        }

        internal static void Refresh(GameObject go)
        {
            if (loading || go.destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (var component in go.components.ToArray())
            {
                component.Sync(active);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        /// <summary>
        /// Calls a message method, private or public, found by name; an exception is logged and the
        /// frame goes on, as in Unity.
        /// </summary>
        internal static void Send(Component component, string message)
        {
            if (!(component is MonoBehaviour))
            {
                return;
            }
            var key = (component.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = component.GetType(); type != typeof(MonoBehaviour) && method == null; type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            try
            {
                method?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.destroyed)
                {
                    continue;
                }
                if (obj is GameObject go)
                {
                    go.transform.parent?.children.Remove(go.transform);
                    DestroyTree(go);
                }
                else
                {
                    var component = (Component)obj;
                    component.gameObject.components.Remove(component);
                    DestroyComponent(component);
                }
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (var component in go.components.ToArray())
            {
                DestroyComponent(component);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component component)
        {
            if (component.live)
            {
                component.live = false;
                Send(component, "OnDisable");
            }
            if (component.awoken)
            {
                Send(component, "OnDestroy");
            }
            component.destroyed = true;
        }

        /// <summary>
        /// Copies the hierarchy with its components. A field that points into the copied hierarchy,
        /// also inside a list, points at the copy; other references stay. Awake and OnEnable run
        /// for the copy if it is active in the hierarchy.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            var copy = CopyTree(original, parent, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Behaviour behaviour)
                {
                    ((Behaviour)pair.Value).enabled = behaviour.enabled;
                }
                if (!(pair.Key is Transform) && pair.Key is Component)
                {
                    foreach (var field in Fields(pair.Key.GetType()))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                    }
                }
            }
            loading = wasLoading;
            Refresh(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            if (original.transform is RectTransform rect)
            {
                ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            }
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.AddComponent(component.GetType());
                }
            }
            foreach (var child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>
        /// What a copy takes over: every field of an engine component, the public fields of a
        /// script, as Unity serializes them.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            bool engine = type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
            for (; type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engine || field.IsPublic)
                    {
                        yield return field;
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj && map.TryGetValue(obj, out var copy))
            {
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var newList = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    newList.Add(Remap(item, map));
                }
                return newList;
            }
            return value;
        }
    }
}
