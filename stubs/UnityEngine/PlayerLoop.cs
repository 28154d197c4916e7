// Stand-in for the Unity player's frame loop, driven by the start program and the tests: Start,
// Update, coroutines, due Invokes, tweens, then Destroys. Time steps by a fixed amount each frame.
// Also Unity's YieldInstruction, WaitForSeconds, Input and KeyCode.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float deltaTime = 0.05f;
        public static float time;
        static List<(IEnumerator routine, YieldInstruction wait)> routines = new List<(IEnumerator, YieldInstruction)>();
        internal static List<(float due, MonoBehaviour behaviour, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        internal static List<GameObject> toDestroy = new List<GameObject>();

        /// <summary>No coroutine, Invoke or tween is pending.</summary>
        public static bool Idle => routines.Count == 0 && invokes.Count == 0 && DOTween.active.Count == 0;

        /// <summary>Destroys every object and drops everything pending.</summary>
        public static void NewScene()
        {
            foreach (GameObject g in GameObject.all)
                g.destroyed = true;
            GameObject.all.Clear();
            routines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            DOTween.active.Clear();
            Input.down.Clear();
            SceneManager.loadedScene = null;
        }

        public static void Frame()
        {
            time += deltaTime;
            List<MonoBehaviour> behaviours = GameObject.Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours)
                Send(b, "Update");
            Input.down.Clear();
            // A routine started during this frame's Update that yielded null is already in the
            // list, so it resumes in this same frame, one frame earlier than in Unity.
            foreach (var r in routines.ToList())
            {
                if (r.wait != null && r.wait.keepWaiting())
                    continue;
                routines.Remove(r);
                StartCoroutine(r.routine);
            }
            foreach (var i in invokes.Where(i => i.due <= time).ToList())
            {
                invokes.Remove(i);
                Send(i.behaviour, i.method);
            }
            DOTween.Step(deltaTime);
            foreach (GameObject g in toDestroy)
            {
                foreach (GameObject o in g.Tree().ToList())
                {
                    // No OnDisable or OnDestroy is sent to the scripts being removed, unlike
                    // Unity.
                    o.destroyed = true;
                    GameObject.all.Remove(o);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            toDestroy.Clear();
        }

        /// <summary>Runs at least one frame, then frames until nothing is pending.</summary>
        public static void RunUntilIdle()
        {
            for (int i = 0; i < 10000; i++)
            {
                Frame();
                if (Idle)
                    return;
            }
        }

        public static void Click(GameObject target)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
                Send(b, "OnMouseDown");
        }

        /// <summary>The key reads as pressed during the next frame's Update.</summary>
        public static void Press(KeyCode key)
        {
            Input.down.Add(key);
        }

        internal static void StartCoroutine(IEnumerator routine)
        {
            // A yielded value that is not a YieldInstruction, such as a nested IEnumerator, only
            // waits one frame here, while Unity would run the nested routine and wait for it to
            // finish.
            if (routine.MoveNext())
                routines.Add((routine, routine.Current as YieldInstruction));
        }

        internal static void Activate(GameObject g)
        {
            foreach (GameObject o in g.Tree().Where(o => o.activeInHierarchy).ToList())
                foreach (Component c in o.components.ToList())
                    Activate(c);
        }

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour b))
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            Send(b, "OnEnable");
        }

        /// <summary>Calls the script's message method if it has one; as in Unity, an exception is logged.</summary>
        static void Send(MonoBehaviour b, string message)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class YieldInstruction
    {
        internal Func<bool> keepWaiting;
    }

    public class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds)
        {
            float until = PlayerLoop.time + seconds;
            keepWaiting = () => PlayerLoop.time < until;
        }
    }

    public enum KeyCode { F5, F9 }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }
}
