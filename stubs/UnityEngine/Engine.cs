// Stand-in for the game engine: the world of objects, message dispatch and the frame loop.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
        }

        /// <summary>
        /// Each Frame advances the clock by this fixed step, scaled by timeScale, so deltaTime and
        /// realtime move in equal 1/60 s steps, unlike Unity, which measures the real time that has
        /// passed.
        /// </summary>
        internal const float FrameTime = 1f / 60f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<string> soundsStarted = new List<string>();
        internal static string pendingLoad;
        internal static bool building;
        internal static bool quit;
        internal static int frame;
        internal static float time;
        internal static float realtime;
        static float fixedAccumulator;

        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        internal static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) MarkDestroyed(g);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            soundsStarted.Clear();
            Physics.pairs.Clear();
            pendingLoad = null;
            building = false;
            quit = false;
            frame = 0;
            time = 0f;
            realtime = 0f;
            fixedAccumulator = 0f;
            Time.timeScale = 1f;
            Input.Set(Vector3.zero, false, false, false);
            PlayerPrefs.Unload();
        }

        // A method of that name with no parameter, or one that takes the value.
        internal static MethodInfo FindMessage(Type type, string name, bool hasValue, object value)
        {
            string key = type.FullName + "." + name + "/" + (hasValue ? (value == null ? "null" : value.GetType().FullName) : "-");
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        found = m;
                        break;
                    }
                    if (ps.Length == 0 && found == null) found = m;
                }
            }
            methodCache[key] = found;
            return found;
        }

        internal static void Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = FindMessage(mb.GetType(), name, hasArg, arg);
            if (m == null || (hasArg && m.GetParameters().Length != 1)) return;
            try
            {
                m.Invoke(mb, hasArg ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by a script leaves Frame and cuts the rest of the frame
                // short, unlike Unity, which logs it and goes on with the next script.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void AwakeScripts(GameObject g)
        {
            if (building || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
            }
        }

        internal static void AwakeTree(GameObject g)
        {
            if (building || !g.activeInHierarchy) return;
            AwakeScripts(g);
            foreach (Transform child in g.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void StopCoroutinesIn(GameObject g)
        {
            foreach (Coroutine c in coroutines)
            {
                if (!c.done && IsWithin(c.owner.gameObject, g)) c.done = true;
            }
        }

        static bool IsWithin(GameObject g, GameObject root)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                if (t.gameObject == (object)root) return true;
            }
            return false;
        }

        internal static IEnumerable<MonoBehaviour> ActiveScripts()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) yield return mb;
                }
            }
        }

        internal static void RunStarts()
        {
            foreach (MonoBehaviour mb in ActiveScripts())
            {
                if (mb.awoken && !mb.started && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        // Runs a coroutine up to its next yield.
        internal static void Step(Coroutine c)
        {
            if (c.done) return;
            c.waitFixed = false;
            c.waitFor = null;
            c.readyTime = 0f;
            bool more = c.routine.MoveNext();
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            c.readyFrame = frame + 1;
            if (y is WaitForSeconds ws) c.readyTime = time + ws.seconds;
            else if (y is WaitForFixedUpdate) c.waitFixed = true;
            else if (y is Coroutine inner) c.waitFor = inner;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.waitFixed || frame < c.readyFrame) continue;
                if (c.waitFor != null && !c.waitFor.done) continue;
                if (time < c.readyTime) continue;
                if (!c.owner.gameObject.activeInHierarchy) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Invocation inv in invokes.ToArray())
            {
                // An invocation cancelled earlier in this pass is no longer in the list.
                if (time < inv.due || !invokes.Remove(inv)) continue;
                if (inv.owner != null) Call(inv.owner, inv.method);
            }
        }

        static void FixedStep()
        {
            float saved = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            foreach (MonoBehaviour mb in ActiveScripts())
            {
                if (mb.started && mb.gameObject.activeInHierarchy) Call(mb, "FixedUpdate");
            }
            Physics.Step(Time.fixedDeltaTime);
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.waitFixed && !c.done && c.owner.gameObject.activeInHierarchy) Step(c);
            }
            Time.deltaTime = saved;
        }

        /// <summary>
        /// Frame sends Update but no LateUpdate, unlike Unity, which calls LateUpdate on every
        /// enabled script after all Update calls of the frame.
        /// </summary>
        internal static void Frame()
        {
            frame++;
            realtime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                FixedStep();
            }
            if (Input.GetMouseButtonDown(0)) Physics.SendMouseDown();
            foreach (MonoBehaviour mb in ActiveScripts())
            {
                if (mb.started && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            }
            RunCoroutines();
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (Object o in toDestroy.ToArray())
            {
                if (o is GameObject g) MarkDestroyed(g);
                else if (o is Component c && !c.destroyed)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            toDestroy.Clear();
            objects.RemoveAll(g => g.destroyed);
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                SceneManagement.Runtime.LoadNow(name);
            }
        }

        /// <summary>
        /// Destroyed objects here get no OnDisable or OnDestroy call, unlike Unity, which sends
        /// both to the scripts of an active object it destroys.
        /// </summary>
        internal static void MarkDestroyed(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform child in g.transform.children.ToArray()) MarkDestroyed(child.gameObject);
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Coroutine c in coroutines)
            {
                if (c.owner.gameObject == (object)g) c.done = true;
            }
            invokes.RemoveAll(i => i.owner.gameObject == (object)g);
            if (g.transform.parent != null && !g.transform.parent.gameObject.destroyed) g.transform.Attach(null);
        }
    }
}
