// Stand-in for the engine's player loop: runs frames (Start, FixedUpdate, Update, coroutines, what was posted to the main thread, LateUpdate,
// end of frame, deferred Destroy and scene loads) over every live MonoBehaviour. The start program and tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<(Object target, float time)> s_Destroys = new List<(Object, float)>();
        private static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Action> s_FrameStart = new List<Action>();
        private static readonly UnitySynchronizationContext s_MainThreadContext = new UnitySynchronizationContext();

        private sealed class PendingInvoke
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        /// <summary>Seconds of game time that one frame advances.</summary>
        public static float FrameDuration { get; set; } = 1f / 60f;

        /// <summary>Set by Application.Quit; Run stops at the end of the frame.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Runs frames as the player loop does, each taking at least FrameDuration on the clock (what a program waits
        /// on, threads and the network, gets its time), until Application.Quit or maxFrames; returns the number run.
        /// </summary>
        public static int Run(int maxFrames)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            int frames = 0;
            while (!QuitRequested && frames < maxFrames)
            {
                RunFrame();
                frames++;
                int ahead = (int)(frames * FrameDuration * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0) System.Threading.Thread.Sleep(ahead);
            }
            return frames;
        }

        /// <summary>Runs frames until the condition holds or maxFrames have run; returns whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !QuitRequested; i++)
            {
                if (condition()) return true;
                RunFrame();
            }
            return condition();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        /// <summary>
        /// Runs one frame under the engine's main-thread context: an await begun in it continues in a later frame (after
        /// Update's coroutines), on the thread running the frames.
        /// </summary>
        public static void RunFrame()
        {
            System.Threading.SynchronizationContext previous = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(s_MainThreadContext);
            try
            {
                Frame();
            }
            finally
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private static void Frame()
        {
            Time.BeginFrame(FrameDuration);
            foreach (Action a in s_FrameStart.ToArray()) a();
            s_FrameStart.Clear();
            SceneManagement.SceneManager.ProcessPendingLoads();
            try
            {
                Networking.NetworkIdentity.UNetStaticUpdate();
            }
            catch (Exception e)
            {
                Debug.LogException(e); // as the engine logs what its networking update throws, and goes on with the frame
            }

            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.m_Started && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    mb.CallMessage("Start");
                }
            }

            // Fixed steps run until fixedTime catches up with Time.time, with 1e-6 seconds of
            // slack so that float rounding does not drop a step that is due. This method puts no
            // cap on the steps run in one frame, unlike Unity's limit through
            // Time.maximumDeltaTime.
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
            {
                Time.BeginFixedStep();
                foreach (MonoBehaviour mb in Live()) if (mb.m_Started && mb.isActiveAndEnabled) mb.CallMessage("FixedUpdate");
                Resume(c => c.m_Waiting is WaitForFixedUpdate);
                Time.EndFixedStep();
            }

            foreach (MonoBehaviour mb in Live()) if (mb.m_Started && mb.isActiveAndEnabled) mb.CallMessage("Update");

            RunInvokes();
            Resume(IsReadyInUpdate);
            s_MainThreadContext.ExecuteTasks();

            foreach (MonoBehaviour mb in Live()) if (mb.m_Started && mb.isActiveAndEnabled) mb.CallMessage("LateUpdate");

            Resume(c => c.m_Waiting is WaitForEndOfFrame);
            RunDestroys();
            Time.EndFrame();
        }

        /// <summary>Runs an action at the start of the next frame, on the loop's thread.</summary>
        public static void OnNextFrame(Action action) => s_FrameStart.Add(action);

        private static MonoBehaviour[] Live() => s_Behaviours.Where(b => !b.m_Destroyed).ToArray();

        internal static void Register(MonoBehaviour mb) { if (!s_Behaviours.Contains(mb)) s_Behaviours.Add(mb); }
        internal static void Unregister(MonoBehaviour mb) => s_Behaviours.Remove(mb);

        internal static MethodInfo FindMessage(Type type, string name)
        {
            lock (s_Messages)
            {
                if (s_Messages.TryGetValue((type, name), out MethodInfo found)) return found;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (found != null) break;
                }
                s_Messages[(type, name)] = found;
                return found;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        private static bool IsReadyInUpdate(Coroutine c)
        {
            switch (c.m_Waiting)
            {
                case null: return true;
                case WaitForFixedUpdate _: return false;
                case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return Time.time >= c.m_ResumeTime;
                case Coroutine child: return child.m_Done;
                case AsyncOperation op: return op.isDone;
                case IEnumerator custom: return !custom.MoveNext();
                default: return true;
            }
        }

        private static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_Waiting is Coroutine) continue;
                if (c.m_Owner == null || !c.m_Owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                bool isReady;
                try
                {
                    isReady = ready(c);
                }
                catch (Exception e)
                {
                    // A yield instruction that throws ends its coroutine with the error logged, as a step that throws.
                    Debug.LogException(e, c.m_Owner);
                    Finish(c);
                    continue;
                }
                if (isReady) Step(c);
            }
        }

        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e, c.m_Owner);
                more = false;
            }
            if (!more || c.m_Done)
            {
                Finish(c);
                return;
            }
            object current = c.m_Routine.Current;
            c.m_Waiting = current;
            switch (current)
            {
                case WaitForSeconds w:
                    c.m_ResumeTime = Time.time + w.m_Seconds;
                    break;
                case Coroutine child:
                    if (child.m_Done) c.m_Waiting = null; else child.m_Parent = c;
                    break;
                case CustomYieldInstruction _:
                    break;
                case IEnumerator nested:
                    c.m_Waiting = StartCoroutine(c.m_Owner, nested, null);
                    var started = (Coroutine)c.m_Waiting;
                    if (started.m_Done) c.m_Waiting = null; else started.m_Parent = c;
                    break;
            }
        }

        private static void Finish(Coroutine c)
        {
            if (c.m_Done) { s_Coroutines.Remove(c); return; }
            c.m_Done = true;
            s_Coroutines.Remove(c);
            Coroutine parent = c.m_Parent;
            if (parent != null && !parent.m_Done && parent.m_Waiting == c)
            {
                parent.m_Waiting = null;
                if (parent.m_Owner != null && parent.m_Owner.gameObject.activeInHierarchy) Step(parent);
            }
        }

        internal static void StopCoroutine(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in s_Coroutines.ToArray()) if (c.m_Owner == owner && c.m_Routine == routine) StopCoroutine(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (ReferenceEquals(c.m_Owner, owner) && (methodName == null || c.m_MethodName == methodName)) StopCoroutine(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
            => s_Invokes.Add(new PendingInvoke { Owner = owner, Method = method, Time = Time.time + time, Repeat = repeat });

        internal static void CancelInvokes(MonoBehaviour owner, string method)
            => s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && (method == null || i.Method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method)
            => s_Invokes.Any(i => ReferenceEquals(i.Owner, owner) && (method == null || i.Method == method));

        private static void RunInvokes()
        {
            foreach (PendingInvoke i in s_Invokes.ToArray())
            {
                if (i.Owner == null) { s_Invokes.Remove(i); continue; }
                if (Time.time < i.Time || !i.Owner.isActiveAndEnabled) continue;
                if (i.Repeat > 0f) i.Time += i.Repeat; else s_Invokes.Remove(i);
                i.Owner.CallMessage(i.Method);
            }
        }

        internal static void ScheduleDestroy(Object target, float delay) => s_Destroys.Add((target, Time.time + delay));

        private static void RunDestroys()
        {
            foreach (var d in s_Destroys.ToArray())
            {
                if (d.time > Time.time) continue;
                s_Destroys.Remove(d);
                if (d.target) d.target.DestroyNow();
            }
        }

        internal static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (MonoBehaviour mb in Live()) mb.CallMessage("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }
}
