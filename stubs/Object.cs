// Stand-in for the Unity engine: objects, components and behaviours. Not the engine itself; it does
// what the scripts in src/ need of it, as ../shared/unity-surface.md describes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies the object and its components' fields. Fields that pointed at the original's own object or
        /// components point at the copy's.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            // The copy keeps the original's name unchanged, whereas Unity names an instantiated
            // object after the original with "(Clone)" appended.
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.components.Clear();
            var map = new Dictionary<object, object> { [original] = copy };
            foreach (var component in original.components)
            {
                var clone = component.Clone();
                map[component] = clone;
                copy.components.Add(clone);
            }
            foreach (var clone in copy.components)
                for (var type = clone.GetType(); type != null; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(clone) is object value && map.TryGetValue(value, out var mapped))
                            field.SetValue(clone, mapped);
            copy.SetActive(original.activeSelf);
            return copy;
        }

        /// <summary>
        /// Transforms have no parents here, so the copy keeps the original's own position.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Instantiate(original);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Destruction takes effect at once here, so the object leaves Host.objects and its
        /// coroutines stop before this call returns; Unity instead defers the actual destruction
        /// until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.destroyed = true;
                Host.objects.Remove(gameObject);
                Host.Stop(routine => routine.owner.gameObject == gameObject);
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                Host.Stop(routine => routine.owner == component);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed, prefab;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public Transform transform => GetComponent<Transform>();
        internal bool live => activeSelf && !destroyed && !prefab;

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Unity's AddComponent also adds any components that RequireComponent attributes on T
        /// name; this stub adds only T, and its RequireComponent keeps nothing.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Deactivating stops the object's coroutines; activating sends OnEnable again.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            activeSelf = value;
            // Unity sends OnDisable to each enabled behaviour when an object is deactivated; this
            // stub only stops the coroutines, and the enabled setter likewise sends no OnDisable
            // when a behaviour is disabled.
            if (!value)
                Host.Stop(routine => routine.owner.gameObject == this);
            else
                foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                    if (behaviour.awoken && behaviour.enabled)
                        Host.Send(behaviour, "OnEnable");
        }

        /// <summary>
        /// How the host reports a contact, as the physics engine would: OnTriggerEnter or OnCollisionEnter.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                Host.Send(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        internal bool destroyed;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal bool live => !destroyed && gameObject.live;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            var clone = (Component)MemberwiseClone();
            if (clone is Behaviour behaviour)
                behaviour.awoken = behaviour.started = false;
            return clone;
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool wasEnabled = isEnabled;
                isEnabled = value;
                if (value && !wasEnabled && awoken && live && this is MonoBehaviour behaviour)
                    Host.Send(behaviour, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Run(this, routine, false);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Host.Send(this, methodName));
        }

        public void StopAllCoroutines()
        {
            Host.Stop(routine => routine.owner == this && !routine.invoke);
        }

        public void Invoke(string methodName, float time)
        {
            Host.Run(this, After(time, methodName), true);
        }

        private IEnumerator After(float time, string methodName)
        {
            yield return new WaitForSeconds(time);
            Host.Send(this, methodName);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }
}
