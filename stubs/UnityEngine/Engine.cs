// A plain stand-in for the Unity engine, written from the game's own calls; no engine is rebuilt here.
// The frame loop that the host drives: Engine.Frame(step) runs one frame of the loaded scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double due;
            public long frame;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<(GameObject target, double due)> doomed = new List<(GameObject, double)>();
        private static readonly HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();
        private static double now;
        private static long frameCount;
        internal static int? sceneToLoad;

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float step)
        {
            frameCount++;
            now += step;
            Time.deltaTime = step;
            Time.time = (float)now;
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Bodies move only by their velocity in this stub; in Unity, a dynamic Rigidbody2D
                // also falls under gravity by default.
                body.transform.position = body.transform.position + body.velocity * step;
            }
            Collide();
            StartPending();
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy) Send(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.frame < frameCount && now >= routine.due - 1e-6 && routines.Remove(routine)) Resume(routine);
            }
            foreach ((GameObject target, double due) in doomed.ToArray())
            {
                if (now >= due - 1e-6) Remove(target);
            }
            if (sceneToLoad != null) Load(sceneToLoad.Value);
        }

        private static void StartPending()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                {
                    if (behaviour.started) continue;
                    behaviour.started = any = true;
                    Send(behaviour, "Start");
                }
            }
        }

        private static void Collide()
        {
            CircleCollider2D[] colliders = Object.FindObjectsOfType<CircleCollider2D>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    bool touching = (a.transform.position - b.transform.position).magnitude < a.radius + b.radius;
                    if (!touching) contacts.Remove((a.gameObject, b.gameObject));
                    else if (contacts.Add((a.gameObject, b.gameObject)))
                    {
                        // Overlapping circles get OnCollisionEnter2D here even with no Rigidbody2D
                        // on either, and they are not pushed apart. Unity sends collision messages
                        // only when at least one of the pair has a Rigidbody2D.
                        SendToAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                        SendToAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                    }
                }
            }
        }

        internal static void Resume(Routine routine)
        {
            if (routine.owner.gameObject.destroyed || !routine.steps.MoveNext()) return;
            routine.frame = frameCount;
            routine.due = now + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
            routines.Add(routine);
        }

        internal static void Destroy(GameObject target, float delay)
        {
            doomed.Add((target, now + delay));
        }

        private static void Remove(GameObject target)
        {
            doomed.RemoveAll(entry => entry.target == target);
            if (target.destroyed) return;
            foreach (Transform child in target.transform.children.ToArray()) Remove(child.gameObject);
            if (target.activeInHierarchy) SendToAll(target, "OnDisable");
            target.destroyed = true;
            target.transform.parent = null;
            scene.Remove(target);
            routines.RemoveAll(routine => routine.owner.gameObject == target);
        }

        private static void Load(int index)
        {
            sceneToLoad = null;
            foreach (GameObject gameObject in scene.ToArray()) Remove(gameObject);
            contacts.Clear();
            SceneManager.loaded = index;
            SceneManager.builders[index]();
            StartPending();
        }

        internal static void SendToTree(GameObject target, string message)
        {
            SendToAll(target, message);
            foreach (Transform child in target.transform.children)
            {
                if (child.gameObject.activeSelf) SendToTree(child.gameObject, message);
            }
        }

        private static void SendToAll(GameObject target, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>()) Send(behaviour, message, args);
        }

        /// <summary>Calls a behaviour's method of that name, private or public, as the engine does.</summary>
        internal static void Send(Component component, string message, params object[] args)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // An exception thrown by a message ends the whole frame here; Unity logs it and goes
            // on with the other behaviours.
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
