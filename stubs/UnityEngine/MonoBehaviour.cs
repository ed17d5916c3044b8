// Stand-in for the Unity engine's MonoBehaviour: its messages, coroutines and Invoke, and the
// player loop that drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal static readonly List<MonoBehaviour> s_All = new List<MonoBehaviour>();
        internal static readonly List<Routine> s_Routines = new List<Routine>();
        internal static readonly List<Invocation> s_Invocations = new List<Invocation>();
        private static readonly List<Routine> s_Stepping = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool m_Awoken;
        internal bool m_Started;

        internal sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public double resumeAt;
            public int frame;
            public bool stopped;
        }

        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public int frame;
        }

        internal void Enable()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                Send("Awake");
                if (m_Destroyed || !gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            Send("OnEnable");
        }

        internal void Disable()
        {
            if (m_Awoken)
            {
                StopAllCoroutines();
                Send("OnDisable");
            }
        }

        /// <summary>
        /// Calls the named method with no parameters, at any visibility, if this script has one.
        /// </summary>
        internal void Send(string method)
        {
            MethodInfo info;
            Type type = GetType();
            if (!s_Methods.TryGetValue((type, method), out info))
            {
                for (Type t = type; info == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_Methods[(type, method)] = info;
            }
            try
            {
                info?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Step(new Routine { owner = this, body = routine });
        }

        public void StopAllCoroutines()
        {
            foreach (Routine r in s_Routines.ToArray())
            {
                if (r.owner == this)
                {
                    r.stopped = true;
                    s_Routines.Remove(r);
                }
            }
            foreach (Routine r in s_Stepping)
            {
                r.stopped |= r.owner == this;
            }
        }

        public void Invoke(string methodName, float time)
        {
            s_Invocations.Add(new Invocation { owner = this, method = methodName, due = Time.s_Time + time, frame = Time.s_Frame });
        }

        // Runs the routine to its next yield, and keeps it until what it waits for comes.
        internal static void Step(Routine r)
        {
            bool more;
            s_Stepping.Add(r);
            try
            {
                more = r.body.MoveNext();
            }
            finally
            {
                s_Stepping.Remove(r);
            }
            if (!more || r.stopped)
            {
                return;
            }
            r.wait = r.body.Current;
            r.frame = Time.s_Frame;
            var seconds = r.wait as WaitForSeconds;
            if (seconds != null)
            {
                r.resumeAt = Time.s_Time + seconds.m_Seconds;
            }
            s_Routines.Add(r);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// The player's frame loop, for the host and the tests only: Unity shows no such API. It runs
    /// frames, passes on input, and clears the scene.
    /// </summary>
    public static class PlayerLoop
    {
        /// <summary>
        /// One frame: Start, the AdMob plug-in's results, due Invokes, Update, coroutines, OnGUI,
        /// end-of-frame coroutines, then the one-frame input is cleared.
        /// </summary>
        public static void Frame(float length)
        {
            Time.s_Frame++;
            Time.deltaTime = length * Time.timeScale;
            Time.s_Time += Time.deltaTime;

            foreach (MonoBehaviour b in MonoBehaviour.s_All.ToArray())
            {
                if (b && b.m_Awoken && !b.m_Started && b.gameObject.activeInHierarchy)
                {
                    b.m_Started = true;
                    b.Send("Start");
                }
            }
            admob.Admob.s_Instance?.Deliver();
            foreach (MonoBehaviour.Invocation call in MonoBehaviour.s_Invocations.ToArray())
            {
                if (call.frame < Time.s_Frame && call.due <= Time.s_Time)
                {
                    MonoBehaviour.s_Invocations.Remove(call);
                    if (call.owner)
                    {
                        call.owner.Send(call.method);
                    }
                }
            }
            Send("Update");
            foreach (MonoBehaviour.Routine r in MonoBehaviour.s_Routines.ToArray())
            {
                if (!r.stopped && !(r.wait is WaitForEndOfFrame) && r.frame < Time.s_Frame
                    && (!(r.wait is WaitForSeconds) || Time.s_Time >= r.resumeAt))
                {
                    MonoBehaviour.s_Routines.Remove(r);
                    MonoBehaviour.Step(r);
                }
            }
            GUI.s_Drawn.Clear();
            Send("OnGUI");
            foreach (MonoBehaviour.Routine r in MonoBehaviour.s_Routines.ToArray())
            {
                if (!r.stopped && r.wait is WaitForEndOfFrame)
                {
                    MonoBehaviour.s_Routines.Remove(r);
                    MonoBehaviour.Step(r);
                }
            }
            Input.s_MouseDown = false;
            Input.s_KeyUp = null;
            GUI.s_Clicked = null;
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour b in MonoBehaviour.s_All.ToArray())
            {
                if (b && b.m_Started && b.gameObject.activeInHierarchy)
                {
                    b.Send(message);
                }
            }
        }

        /// <summary>
        /// Runs frames of the given length until the given time has passed.
        /// </summary>
        public static void Run(float seconds, float frameLength)
        {
            for (float t = 0; t < seconds - frameLength / 2; t += frameLength)
            {
                Frame(frameLength);
            }
        }

        /// <summary>
        /// Clicks the object: OnPointerClick on each of its components that takes clicks.
        /// </summary>
        public static void Click(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                (c as EventSystems.IPointerClickHandler)?.OnPointerClick(new EventSystems.PointerEventData());
            }
        }

        /// <summary>
        /// Presses the left mouse button at a screen point, for the next frame.
        /// </summary>
        public static void PressMouse(Vector2 screenPoint)
        {
            Input.s_MousePosition = screenPoint;
            Input.s_MouseDown = true;
        }

        public static void PressKey(KeyCode key)
        {
            Input.s_KeyUp = key;
        }

        /// <summary>
        /// Clicks the OnGUI button with this text for the next OnGUI pass; false when the last
        /// pass drew no such button.
        /// </summary>
        public static bool ClickButton(string text)
        {
            if (!GUI.s_Drawn.Contains(text))
            {
                return false;
            }
            GUI.s_Clicked = text;
            return true;
        }

        /// <summary>
        /// Destroys every object, without messages, and resets the stand-ins' static state.
        /// </summary>
        public static void ClearScene()
        {
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                go.m_Destroyed = true;
                go.m_Components.ForEach(c => c.m_Destroyed = true);
            }
            GameObject.s_All.Clear();
            MonoBehaviour.s_All.Clear();
            MonoBehaviour.s_Routines.Clear();
            MonoBehaviour.s_Invocations.Clear();
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Time.s_Time = 0;
            Time.s_Frame = 0;
            Input.s_MouseDown = false;
            Input.s_KeyUp = null;
            GUI.s_Drawn.Clear();
            GUI.s_Clicked = null;
            Screen.width = 720;
            Screen.height = 1280;
            admob.Admob.s_Instance = null;
        }
    }
}
