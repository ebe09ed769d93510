// Stand-in for the Unity engine, not Unity: only the members that the game's scripts call, run frame by frame by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // takes effect at the end of the frame; the scripts destroy only game objects
        public static void Destroy(Object obj)
        {
            PlayerLoop.pendingDestroy.Add(obj);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation is ignored and no Awake runs, unlike Unity, which sets the clone's
            // rotation and calls Awake on its scripts at once.
            GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.transform.position = position;
            foreach (Component component in original.components)
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                if (copy is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                    behaviour.coroutines = new List<Coroutine>();
                }
                clone.components.Add(copy);
            }
            return clone;
        }

        public static T FindFirstObjectByType<T>() where T : Object
        {
            return (T)FindFirstObjectByType(typeof(T));
        }

        public static Object FindFirstObjectByType(Type type)
        {
            return PlayerLoop.objects.Where(o => o.activeSelf).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true)
        {
        }

        // a prefab is made out of play
        internal GameObject(string name, bool inPlay)
        {
            this.name = name;
            if (inPlay)
            {
                PlayerLoop.objects.Add(this);
            }
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; } = new Transform();
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            // Only the flag changes; Unity would also send OnEnable or OnDisable to the object's
            // scripts.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable runs here, unlike Unity, where AddComponent calls them at once
            // on an active object.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return PlayerLoop.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        // runs to its first yield at once, then on in the frames that PlayerLoop runs
        public void StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            if (coroutine.Step())
            {
                coroutines.Add(coroutine);
            }
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform
    {
        public Vector3 position;

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 right => new Vector2(1, 0);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Each frame lasts a fixed 0.02 s, unlike Unity, where deltaTime and realtimeSinceStartup
        /// follow the real time that passes.
        /// </summary>
        internal const float step = 0.02f;
        internal static double scaledTime;
        internal static double unscaledTime;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => step * timeScale;
        public static float time => (float)scaledTime;
        public static float realtimeSinceStartup => (float)unscaledTime;
    }

    public enum KeyCode
    {
        E
    }

    public static class Input
    {
        internal static string held = "";
        internal static string heldBefore = "";

        public static float GetAxis(string axisName)
        {
            // Any axis name other than Horizontal reads W and S, and the value jumps straight
            // between -1, 0 and 1, unlike Unity, which throws for an axis that is not set up and
            // smooths keyboard axes.
            return axisName == "Horizontal" ? Axis('a', 'd') : Axis('s', 'w');
        }

        static float Axis(char negative, char positive)
        {
            return (held.Contains(positive) ? 1 : 0) - (held.Contains(negative) ? 1 : 0);
        }

        public static bool GetKeyDown(string name)
        {
            return held.Contains(name) && !heldBefore.Contains(name);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(key.ToString().ToLowerInvariant());
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            PlayerLoop.hasQuit = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }

    // holds the box that a BoxCollider2D would, centred on its object's position
    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size;
    }

    public class Collision2D
    {
        internal Collision2D(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // the scene is built at the end of the frame
        public static void LoadScene(int sceneBuildIndex)
        {
            PlayerLoop.RequestScene(scene => scene.buildIndex == sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            PlayerLoop.RequestScene(scene => scene.name == sceneName);
        }
    }
}

// the scripts import these namespaces and use nothing of them; a namespace reaches another assembly only with a type in it
namespace UnityEngine.UI
{
    internal class Placeholder
    {
    }
}

namespace UnityEngine.UIElements
{
    internal class Placeholder
    {
    }
}

namespace Unity.VisualScripting
{
    internal class Placeholder
    {
    }
}
