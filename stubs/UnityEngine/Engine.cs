// Stand-in for the game engine's player loop and 2D physics: loads a scene, then runs it one
// frame at a time in the engine's order, calling the scripts' methods by name.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // Replaces the scene with these objects and wakes them.
        public static void Load(params GameObject[] scene)
        {
            objects.Clear();
            destroyed.Clear();
            touching.Clear();
            objects.AddRange(scene);
            Send("Awake");
        }

        public static void Frame()
        {
            GUI.draws.Clear();
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            Send("FixedUpdate");
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // No gravity is applied, unlike Unity, where a Rigidbody2D falls under gravity
                // unless its gravity scale is zero.
                body.position = new Vector2(body.position.x + body.velocity.x * Time.deltaTime, body.position.y + body.velocity.y * Time.deltaTime);
            }
            Contacts();
            Send("Update");
            Send("OnGUI");
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            Input.EndFrame();
            Time.frameCount++;
        }

        // Boxes that overlap now and did not last step start a contact, told to both objects.
        private static void Contacts()
        {
            var boxes = Object.FindObjectsOfType<BoxCollider2D>();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Vector3 p = a.transform.position, q = b.transform.position;
                    if (Mathf.Abs(p.x - q.x) * 2 < a.size.x + b.size.x && Mathf.Abs(p.y - q.y) * 2 < a.size.y + b.size.y
                        && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        if (a.isTrigger || b.isTrigger)
                        {
                            Send(a.gameObject, "OnTriggerEnter2D", b);
                            Send(b.gameObject, "OnTriggerEnter2D", a);
                        }
                        else
                        {
                            // Solid boxes are only told of the contact and go on overlapping,
                            // unlike Unity's physics, which also pushes them apart.
                            Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                            Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                        }
                    }
                }
            }
            touching = now;
        }

        private static void Send(string message)
        {
            // Disabled behaviours get the message too, unlike Unity, which sends FixedUpdate,
            // Update and OnGUI only to enabled ones.
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                Call(behaviour, message);
            }
        }

        internal static void Send(GameObject target, string message, params object[] args)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, message, args);
            }
        }

        // A behaviour without the method is skipped.
        private static void Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
