// Stand-in for the game engine: MonoBehaviour, coroutines, Invoke and yield instructions.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// The routine is started and stepped even when the object is inactive, unlike Unity, which
        /// refuses with an error there.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName) { return StartNamed(methodName, false, null); }
        public Coroutine StartCoroutine(string methodName, object value) { return StartNamed(methodName, true, value); }

        Coroutine StartNamed(string methodName, bool hasValue, object value)
        {
            MethodInfo m = Engine.FindMessage(GetType(), methodName, hasValue, value);
            if (m == null)
            {
                Debug.Log("Coroutine " + methodName + " not found on " + GetType().Name);
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            Coroutine c = StartCoroutine(routine);
            c.name = methodName;
            return c;
        }

        // Stops the coroutines this script started by that name.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines)
            {
                if (c.owner == this && c.name == methodName) c.done = true;
            }
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }

        /// <summary>
        /// Only public fields are copied, unlike Unity, which also copies private fields marked
        /// SerializeField.
        /// </summary>
        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            base.CopyFrom(src, remap);
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(this, remap(f.GetValue(src)));
                }
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate
    {
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal int readyFrame;
        internal float readyTime;
        internal bool waitFixed;
        internal Coroutine waitFor;
        internal string name;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }
}
