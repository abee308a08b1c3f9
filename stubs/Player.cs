// Stand-in for the Unity player loop, stepped frame by frame by the example and the tests:
// Awake, Start once, Update each frame, coroutines with Unity's rules, rigid bodies under gravity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        public static int Frame;

        public static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        /// <summary>The data folder: the PlayerPrefs file and the stand-in servers' records.</summary>
        public static string DataFolder
        {
            get { return Setting("GAME_DATA", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".swipe-duel")); }
        }

        /// <summary>Forgets the loaded scene and its state, as a new start of the player would.</summary>
        public static void Reset()
        {
            Objects.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            Frame = 0;
            Time.time = 0;
            Input.Touches.Clear();
            Input.MouseDown = false;
            PlayerPrefs.Reload();
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (info != null && info.Invoke(behaviour, null) is IEnumerator routine)
                behaviour.StartCoroutine(routine);
        }

        /// <summary>One frame: Awake and Start for new behaviours, physics, Update, then the coroutines; the frame's input is then cleared.</summary>
        public static void Step()
        {
            Frame++;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour b in Behaviours.Where(b => !b.Awoken).ToList())
            {
                b.Awoken = true;
                Call(b, "Awake");
            }
            foreach (MonoBehaviour b in Behaviours.Where(b => !b.Started && b.gameObject.activeInHierarchy).ToList())
            {
                b.Started = true;
                Call(b, "Start");
            }

            foreach (GameObject o in Objects.ToList())
            {
                Rigidbody body = o.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic || o.transform.parent != null)
                    continue;
                if (body.useGravity)
                    body.velocity = body.velocity + Physics.gravity * Time.deltaTime;
                o.transform.position = o.transform.position + body.velocity * Time.deltaTime;
            }

            foreach (MonoBehaviour b in Behaviours.Where(b => b.Started && b.enabled && b.gameObject.activeInHierarchy).ToList())
                Call(b, "Update");

            foreach (Coroutine c in Coroutines.ToList())
                if (!c.Done && Frame >= c.ResumeFrame && Time.time >= c.ResumeTime)
                    Advance(c);
            Coroutines.RemoveAll(c => c.Done);

            Input.Touches.Clear();
            Input.MouseDown = false;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { Owner = owner, Name = name };
            c.Routines.Push(routine);
            Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in Coroutines.Where(which))
                c.Done = true;
        }

        // Runs the coroutine to its next wait: null waits a frame, WaitForSeconds game time, a
        // nested IEnumerator runs to its end first, a started Coroutine is waited for.
        static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                IEnumerator top = c.Routines.Peek();
                if (!top.MoveNext())
                {
                    c.Routines.Pop();
                    if (c.Routines.Count == 0)
                        c.Done = true;
                    continue;
                }
                if (c.Done)
                    return;
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.Routines.Push(nested);
                    continue;
                }
                c.ResumeFrame = Frame + 1;
                c.ResumeTime = current is WaitForSeconds wait ? Time.time + wait.Seconds : 0;
                if (current is Coroutine other && !other.Done)
                    c.Routines.Push(WaitFor(other));
                return;
            }
        }

        static IEnumerator WaitFor(Coroutine other)
        {
            while (!other.Done)
                yield return null;
        }
    }
}
