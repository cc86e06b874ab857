// Stand-in for Unity: the host's part, the stand-in's own. The example and the tests call Step, Run and Clear;
// one frame runs as ../shared/engine.md sets it out, messages found by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(GameObject target, float time)> destroys = new List<(GameObject, float)>();
        internal static int frameCount;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Step(float dt)
        {
            frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
            {
                if (behaviour.enabled && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            // FixedUpdate runs exactly once per Step with the frame's scaled delta, and physics
            // steps by that same delta, unlike Unity, which runs FixedUpdate and physics on a
            // fixed timestep zero or more times per frame.
            Call("FixedUpdate");
            Physics2D.Step(Time.deltaTime);
            Call("Update");
            // A coroutine whose object is inactive is kept and resumes once the object is active
            // again, unlike Unity, which stops an object's coroutines when it is deactivated.
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.owner.alive)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.owner.gameObject.activeInHierarchy && coroutine.frame < frameCount && Time.time >= coroutine.resumeAt && !coroutine.Next())
                {
                    coroutines.Remove(coroutine);
                }
            }
            foreach ((MonoBehaviour owner, string method, float time) invoke in invokes.ToArray())
            {
                if (!invoke.owner.alive)
                {
                    invokes.Remove(invoke);
                }
                else if (invoke.owner.gameObject.activeInHierarchy && Time.time >= invoke.time)
                {
                    invokes.Remove(invoke);
                    Send(invoke.owner, invoke.method);
                }
            }
            Call("LateUpdate");
            foreach ((GameObject target, float time) destroy in destroys.ToArray())
            {
                if (Time.time >= destroy.time)
                {
                    destroys.Remove(destroy);
                    destroy.target.transform.parent?.children.Remove(destroy.target.transform);
                    DestroyNow(destroy.target);
                }
            }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--)
            {
                Step(0.02f);
            }
        }

        public static void Clear()
        {
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            frameCount = 0;
            Time.deltaTime = 0f;
            Time.time = 0f;
            Time.timeScale = 1f;
            Input.Clear();
            Physics2D.Clear();
        }

        /// <summary>
        /// No OnDestroy or OnDisable message reaches the destroyed object's behaviours, unlike
        /// Unity, which sends them.
        /// </summary>
        static void DestroyNow(GameObject target)
        {
            target.destroyed = true;
            objects.Remove(target);
            foreach (Transform child in target.transform.children)
            {
                DestroyNow(child.gameObject);
            }
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, message);
                }
            }
        }

        internal static List<T> All<T>() where T : Component
        {
            var found = new List<T>();
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    found.AddRange(go.components.FindAll(c => c is T).ConvertAll(c => (T)c));
                }
            }
            return found;
        }

        // Physics messages and Invokes reach disabled behaviours too; an inactive or destroyed object gets nothing.
        internal static void Send(GameObject target, string message, object argument)
        {
            if (target.alive && target.activeInHierarchy)
            {
                foreach (Component component in target.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        Send(behaviour, message, argument);
                    }
                }
            }
        }

        internal static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                method = methods[(type, message)] = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
