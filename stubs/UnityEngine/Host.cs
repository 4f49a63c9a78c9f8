// Plain stand-in for the Unity engine: the host's part. The program steps a frame loop of fixed
// 0.02 s frames scaled by Time.timeScale, with no real time waited, loads the scenes it registered
// and delivers input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float frameTime = 0.02f;
        /// <summary>
        /// The builder of each scene, by name.
        /// </summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static string pendingScene;
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Destroys every object, kept ones included, and starts time again.
        /// </summary>
        public static void Reset()
        {
            GameObject.all.ToList().ForEach(g => g.Kill());
            routines.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            Time.time = 0;
            Time.timeScale = 1;
        }

        public static void Frame()
        {
            Coroutine[] running = routines.ToArray();
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            MonoBehaviour[] behaviours = GameObject.all.Where(g => g.inScene).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && Runs(b)))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && Runs(b))) Call(behaviour, "Update");
            foreach (Coroutine routine in running) Step(routine);
            Input.down.Clear();
            destroyQueue.OfType<GameObject>().ToList().ForEach(g => g.Kill());
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                GameObject.all.Where(g => !Root(g).kept).ToList().ForEach(g => g.Kill());
                scenes[scene]();
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / frameTime); i++) Frame();
        }

        /// <summary>
        /// Marks an object as a prefab: outside the scene, found and updated only once instantiated.
        /// </summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            gameObject.prefab = true;
            return gameObject;
        }

        public static GameObject Find(string name) => GameObject.all.FirstOrDefault(g => g.inScene && g.name == name);

        /// <summary>
        /// Holds an input button down for the next frame.
        /// </summary>
        public static void Press(string buttonName) => Input.down.Add(buttonName);

        /// <summary>
        /// A pointer click: a Button's onClick, else the object's Click.
        /// </summary>
        public static void Click(GameObject target)
        {
            Button button = target.GetComponent<Button>();
            if (button) button.onClick.Invoke();
            else target.SendMessage("Click");
        }

        /// <summary>
        /// Moves the selection "up", "down", "left" or "right" along the selected Selectable's navigation.
        /// </summary>
        public static void Navigate(string direction)
        {
            Selectable selected = Selected()?.GetComponent<Selectable>();
            if (!selected) return;
            Navigation navigation = selected.navigation;
            Selectable next = direction == "up" ? navigation.selectOnUp : direction == "down" ? navigation.selectOnDown : direction == "left" ? navigation.selectOnLeft : navigation.selectOnRight;
            if (next) EventSystem.current.SetSelectedGameObject(next.gameObject);
        }

        public static void Submit()
        {
            if (Selected()) Click(Selected());
        }

        static GameObject Selected() => EventSystem.current ? EventSystem.current.currentSelectedGameObject : null;

        static bool Runs(MonoBehaviour behaviour) => behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        static GameObject Root(GameObject gameObject) => gameObject.transform.parent ? Root(gameObject.transform.parent.gameObject) : gameObject;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            routines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        /// <summary>
        /// Resumes a coroutine that is due, running a yielded IEnumerator nested, until it yields a wait.
        /// </summary>
        static void Step(Coroutine routine)
        {
            if (!routine.owner)
            {
                routines.Remove(routine);
                return;
            }
            if (Time.time + 1e-4f < routine.resumeTime) return;
            while (routine.stack.Count > 0)
            {
                IEnumerator top = routine.stack.Peek();
                if (!top.MoveNext())
                {
                    routine.stack.Pop();
                }
                else if (top.Current is IEnumerator nested)
                {
                    routine.stack.Push(nested);
                }
                else
                {
                    // Anything else, WaitForFixedUpdate and WaitForEndOfFrame among them, waits a frame.
                    routine.resumeTime = top.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                    return;
                }
            }
            routines.Remove(routine);
        }

        internal static MethodInfo Method(MonoBehaviour target, string name)
        {
            (Type, string) key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return method;
        }

        /// <summary>
        /// Calls a method, its missing parameters taking their defaults.
        /// </summary>
        internal static object Invoke(MonoBehaviour target, MethodInfo method, params object[] args)
        {
            object[] values = method.GetParameters().Select((p, i) => i < args.Length ? args[i] : p.DefaultValue).ToArray();
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
        }

        /// <summary>
        /// Calls a message method if the behaviour has one, starting it as a coroutine if it is one.
        /// </summary>
        internal static bool Call(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo method = Method(target, name);
            if (method != null && Invoke(target, method, args) is IEnumerator routine) target.StartCoroutine(routine);
            return method != null;
        }
    }
}
