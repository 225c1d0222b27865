// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): only the members that the game's scripts call. Unity is not rebuilt here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class HideInInspector : Attribute { }

    public class Object
    {
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyTree();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            go.kept = true;
        }
    }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, destroyed;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            RectTransform t = new RectTransform();
            t.gameObject = this;
            components.Add(t);
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            if (!value) foreach (MonoBehaviour b in Behaviours()) EngineLoop.StopRoutines(b, null);
            active = value;
            if (value && !EngineLoop.loading) foreach (MonoBehaviour b in Behaviours()) EngineLoop.Awake(b);
        }

        /// <summary>Every script in this object and its children.</summary>
        internal IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) yield return b;
            foreach (Transform child in transform) foreach (MonoBehaviour b in child.gameObject.Behaviours()) yield return b;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b && !EngineLoop.loading) EngineLoop.Awake(b);
            return c;
        }

        public static GameObject Find(string name)
        {
            return EngineLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo m = EngineLoop.Method(b.GetType(), methodName);
                if (m == null) continue;
                received = true;
                EngineLoop.Call(b, m, new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform) child.gameObject.DestroyTree();
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>()) EngineLoop.StopRoutines(b, null);
            destroyed = true;
            EngineLoop.objects.Remove(this);
            if (transform.parent != null) transform.parent.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, null, options);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal int yieldFrame;
        internal int yieldPhase;
        internal bool stopped;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartRoutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = (IEnumerator)EngineLoop.Call(this, EngineLoop.Method(GetType(), methodName), new[] { value });
            return EngineLoop.StartRoutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { EngineLoop.StopRoutines(this, methodName); }

        public void StopAllCoroutines() { EngineLoop.StopRoutines(this, null); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, methodName = methodName, next = Time.timeAsDouble + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
        }
    }
}
