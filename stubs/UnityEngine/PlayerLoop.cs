// A stand-in for Unity's frame loop, input, time, screen and 2D triggers (Unity is a host these machines lack).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Plays the scene a frame at a time: Start, Update, triggers, then the objects destroyed in the frame go.
    public static class PlayerLoop
    {
        internal static List<GameObject> objects = new List<GameObject>();
        private static List<GameObject> destroyed = new List<GameObject>();
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static void Clear()
        {
            objects.Clear();
            destroyed.Clear();
            touching.Clear();
            Input.held.Clear();
            Time.frameCount = 0;
        }

        // Takes the object and its children out of the scene; a prefab is such a template: never updated, never found.
        public static void RemoveFromScene(GameObject gameObject)
        {
            objects.Remove(gameObject);
            gameObject.transform.children.ForEach(child => RemoveFromScene(child.gameObject));
        }

        public static void RunFrame(IEnumerable<KeyCode> keys)
        {
            Time.frameCount++;
            Input.previous = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            List<GameObject> scene = new List<GameObject>(objects);
            foreach (Behaviour behaviour in scene.SelectMany(o => o.components.OfType<Behaviour>().ToList()))
            {
                if (!behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (Behaviour behaviour in scene.SelectMany(o => o.components.OfType<Behaviour>().ToList()))
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            Trigger(scene.SelectMany(o => o.components.OfType<BoxCollider2D>()).ToList());
            foreach (GameObject gameObject in destroyed)
            {
                gameObject.transform.parent = null;
                RemoveFromScene(gameObject);
            }
            destroyed.Clear();
        }

        internal static void Destroy(GameObject gameObject)
        {
            gameObject.destroyed = true;
            destroyed.Add(gameObject);
        }

        // Calls the method on the behaviour if it has one, private ones too, as Unity does.
        internal static void Send(Behaviour behaviour, string method, params object[] args)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null && info.GetParameters().Length == args.Length)
            {
                info.Invoke(behaviour, args);
            }
        }

        internal static void SendToAll(GameObject gameObject, string method, params object[] args)
        {
            gameObject.components.OfType<Behaviour>().ToList().ForEach(b => Send(b, method, args));
        }

        /// <summary>
        /// Any two enabled boxes on different active objects meet here. Unity needs a Rigidbody2D
        /// and a trigger collider, and it also sends OnTriggerExit2D, which this never does.
        /// </summary>
        private static void Trigger(List<BoxCollider2D> boxes)
        {
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (!a.Touches(b) || a.gameObject.destroyed || b.gameObject.destroyed)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        SendToAll(a.gameObject, "OnTriggerEnter2D", b);
                        SendToAll(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    SendToAll(a.gameObject, "OnTriggerStay2D", b);
                    SendToAll(b.gameObject, "OnTriggerStay2D", a);
                }
            }
            touching = now;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        /// <summary>
        /// Turns are ignored and boxes stay axis-aligned, unlike Unity, whose boxes turn with their
        /// transform.
        /// </summary>
        internal bool Touches(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return enabled && other.enabled && gameObject != other.gameObject && gameObject.activeInHierarchy && other.gameObject.activeInHierarchy
                && Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2f && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2f;
        }
    }

    public enum KeyCode
    {
        A, D, W, S, LeftArrow, RightArrow, UpArrow, DownArrow, Space, F1, Return, KeypadEnter, Escape
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> previous = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        // True only in the frame the key goes down.
        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !previous.Contains(key);
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }

        /// <summary>
        /// Fixed at 1/60 s here; Unity's deltaTime is the measured time of the last frame.
        /// </summary>
        public static float deltaTime
        {
            get { return 1f / 60f; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 600 here, unlike Unity, which gives the real window height.
        /// </summary>
        public static int height
        {
            get { return 600; }
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Here Quit only raises quitting and returns, so the current frame runs on; Unity ends the
        /// player.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}
