// Stand-in for Unity's player loop, not Unity: the host registers the scenes, loads one and runs frames with the keys held in each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<Object> pendingDestroy = new HashSet<Object>();
        static readonly List<(int buildIndex, string name, Action build)> scenes = new List<(int, string, Action)>();
        static Action pendingScene;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        // set by Application.Quit
        public static bool hasQuit;

        // the objects in play, active or not
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes.Add((buildIndex, name, build));
        }

        // a prefab stays out of play until Instantiate clones it in
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        // builds the scene at once, as the host does at start
        public static void LoadScene(int buildIndex)
        {
            SceneManagement.SceneManager.LoadScene(buildIndex);
            EndFrame();
        }

        internal static void RequestScene(Predicate<(int buildIndex, string name, Action build)> match)
        {
            pendingScene = scenes.Find(match).build ?? throw new ArgumentException("The scene is not registered");
        }

        // one frame, keys being the letters held in it
        public static void Frame(string keys)
        {
            Input.heldBefore = Input.held;
            Input.held = keys;
            // Only Start, Update and OnGUI are sent, unlike Unity, which also sends messages such
            // as Awake, OnEnable and LateUpdate.
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started).ToList())
            {
                if (behaviour.gameObject.activeSelf)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (string message in new[] { "Update", "OnGUI" })
            {
                foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started).ToList())
                {
                    Send(behaviour, message);
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours().ToList())
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToList())
                {
                    // A coroutine on an inactive object waits here and resumes when the object is
                    // active again, unlike Unity, which stops coroutines when their object is
                    // deactivated.
                    if (behaviour.gameObject.activeSelf && coroutine.ready && !coroutine.Step())
                    {
                        behaviour.coroutines.Remove(coroutine);
                    }
                }
            }
            Contacts();
            EndFrame();
            Time.unscaledTime += Time.step;
            Time.scaledTime += Time.step * Time.timeScale;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>());
        }

        // messages are found by name, private or public
        static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && behaviour.gameObject.activeSelf)
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new[] { argument }, null);
            }
        }

        // boxes that begin to overlap, among objects whose scripts have started
        static void Contacts()
        {
            List<Collider2D> colliders = objects
                .Where(o => o.activeSelf && o.components.OfType<MonoBehaviour>().All(b => b.started))
                .Select(o => o.GetComponent<Collider2D>())
                .Where(c => c != null)
                .ToList();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (Overlap(colliders[i], colliders[j]))
                    {
                        touching.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching.Except(contacts).ToList())
            {
                Touch(a, b);
                Touch(b, a);
            }
            contacts = touching;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 p = a.transform.position;
            Vector3 q = b.transform.position;
            return Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 && Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2;
        }

        static void Touch(Collider2D self, Collider2D other)
        {
            // Messages go to any two overlapping boxes, unlike Unity, which sends them only when
            // at least one of the two objects has a Rigidbody2D.
            bool trigger = self.isTrigger || other.isTrigger;
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (trigger)
                {
                    Send(behaviour, "OnTriggerEnter2D", other);
                }
                else
                {
                    Send(behaviour, "OnCollisionEnter2D", new Collision2D(other.gameObject));
                }
            }
        }

        // the pending Destroy calls, then the pending LoadScene
        static void EndFrame()
        {
            foreach (Object obj in pendingDestroy)
            {
                objects.Remove(obj as GameObject);
            }
            pendingDestroy.Clear();
            if (pendingScene != null)
            {
                Action build = pendingScene;
                pendingScene = null;
                objects.Clear();
                contacts.Clear();
                build();
            }
        }
    }

    internal class Coroutine
    {
        readonly IEnumerator routine;
        double resumeAt;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal bool ready => Time.scaledTime >= resumeAt - 1e-6;

        // runs to the next yield; false once the routine has ended
        internal bool Step()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            resumeAt = Time.scaledTime + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }
    }
}
