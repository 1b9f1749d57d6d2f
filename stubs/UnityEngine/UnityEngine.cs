//stand-in for the Unity engine, which can't run here: only the members the game's scripts and the
//example call, and a plain frame (Engine) that does the host's calls in the order of ../shared/DESIGN.md
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object {

        public virtual string name { get; set; }

        //takes effect at the end of the frame
        public static void Destroy(Object obj)
        {
            // Only whole GameObjects can be destroyed here: a component fails the cast, unlike
            // Unity, which removes just that component.
            Engine.doomed.Add((GameObject)obj);
        }

        //copies a prefab into the scene, its components shallow-copied
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject prefab = (GameObject)original;
            GameObject clone = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
            clone.components = prefab.components.Select(c => c.CopyTo(clone)).ToList();
            // The rotation argument is ignored, unlike Unity, which gives the clone that rotation.
            clone.transform.position = position;
            return clone;
        }
    }

    public class GameObject : Object {

        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();

        //joins the scene; the example takes prefabs out of it again
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => GetComponent<Transform>();

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag).ToArray();
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        //calls the method on every behaviour that has it, private ones too
        public void SendMessage(string methodName, object value = null)
        {
            // A message no behaviour handles is dropped silently, unlike Unity, whose default
            // options log an error when there is no receiver.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    public class Component : Object {

        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component {

        internal bool started;

        //runs to the first yield at once
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }

        internal void Call(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component {

        public Vector3 position;
        public Vector3 localScale = Vector3.one;
    }

    public class Camera : Component {

        public static Camera main;
        public float orthographicSize;
        public int pixelWidth;
        public int pixelHeight;

        //orthographic: the screen's height spans twice orthographicSize world units
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize * 2 / pixelHeight;
            return transform.position + new Vector3((position.x - pixelWidth / 2f) * unit, (position.y - pixelHeight / 2f) * unit, position.z);
        }
    }

    public class SpriteRenderer : Component {

        public Sprite sprite;
    }

    public class Collider : Component {
    }

    public class Collider2D : Component {
    }

    public class CircleCollider2D : Collider2D {

        public float radius;
    }

    /// <summary>
    /// No gravity or drag acts here, unlike Unity, where a body falls under a gravity scale of 1 by
    /// default.
    /// </summary>
    public class Rigidbody2D : Component {

        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode2D mode)
        {
            velocity = velocity + force * (1 / mass);
        }
    }

    public enum ForceMode2D { Impulse }

    //art is a blank placeholder: a sprite is only a name
    public class Sprite : Object {
    }

    public class AudioClip : Object {
    }

    public class SerializeField : Attribute {
    }

    public class WaitForSeconds {

        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct Vector3 {

        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString()
        {
            return $"({x:F2}, {y:F2}, {z:F2})";
        }
    }

    public struct Quaternion {

        public static Quaternion identity => new Quaternion();
    }

    public struct Color {

        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf {

        public static float Sin(float f)
        {
            return MathF.Sin(f);
        }

        public static float PingPong(float t, float length)
        {
            return length - MathF.Abs(t % (2 * length) - length);
        }
    }

    public static class Random {

        static System.Random random = new System.Random();

        //the top is excluded
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Time {

        public static float time;
    }

    public static class Debug {

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Cursor {

        public static bool visible = true;
    }

    public enum KeyCode { None, Space, Q, W, E }

    public static class Input {

        //set by the host
        public static Vector3 mousePosition;
        public static bool leftButton;
        public static KeyCode key;

        public static bool GetMouseButton(int button)
        {
            return button == 0 && leftButton;
        }

        public static bool GetKey(KeyCode k)
        {
            // Here GetKey is true for the same single frame as GetKeyDown, unlike Unity, where it
            // stays true while the key is held.
            return key == k;
        }

        //a key is down for one frame only
        public static bool GetKeyDown(KeyCode k)
        {
            return key == k;
        }
    }

    public static class Application {

        //there is one scene, so the index is not read
        public static void LoadLevel(int index)
        {
            Engine.reload = true;
        }
    }

    //the host's frame
    public static class Engine {

        public const float step = 0.02f;
        public static List<GameObject> objects = new List<GameObject>();
        //builds the scene at the start and on Application.LoadLevel
        public static Action buildScene;
        internal static HashSet<GameObject> doomed = new HashSet<GameObject>();
        internal static bool reload;
        static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static Collider2D target;
        static bool wasHeld;

        public static void Load()
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            target = null;
            buildScene();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Every yield must be a WaitForSeconds: a yield of null fails the cast, unlike
                // Unity, which resumes that coroutine in the next frame.
                routines.Add((owner, routine, Time.time + ((WaitForSeconds)routine.Current).seconds));
            }
        }

        public static void Frame()
        {
            //start, once; a clone made in this frame starts in the next
            MonoBehaviour[] behaviours = Components<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start", null);
            }

            //physics: velocity, then a trigger stay on both sides of each overlap
            foreach (Rigidbody2D body in Components<Rigidbody2D>())
            {
                // One physics step runs per frame, unlike Unity, where a frame can run none or
                // several fixed steps.
                body.transform.position = body.transform.position + body.velocity * step;
            }
            CircleCollider2D[] colliders = Components<CircleCollider2D>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    // Any two overlapping circles exchange OnTriggerStay2D, unlike Unity, which
                    // needs a trigger collider and a Rigidbody2D on one side.
                    if (Distance(colliders[i], colliders[j].transform.position) < colliders[i].radius + colliders[j].radius)
                    {
                        colliders[i].SendMessage("OnTriggerStay2D", colliders[j]);
                        colliders[j].SendMessage("OnTriggerStay2D", colliders[i]);
                    }
                }
            }

            //mouse: the collider under the pointer when the button goes down is dragged until it goes up
            bool held = Input.GetMouseButton(0);
            if (held && !wasHeld)
            {
                Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                target = colliders.Where(c => Distance(c, pointer) < c.radius).OrderBy(c => Distance(c, pointer)).FirstOrDefault();
            }
            if (target != null && objects.Contains(target.gameObject))
            {
                // No OnMouseDown, OnMouseEnter or OnMouseOver is ever sent, unlike Unity.
                target.SendMessage(held ? "OnMouseDrag" : "OnMouseUp");
            }
            if (!held)
            {
                target = null;
            }
            wasHeld = held;

            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.Call("Update", null);
            }

            foreach (var routine in routines.ToArray())
            {
                if (routine.at <= Time.time)
                {
                    routines.Remove(routine);
                    Resume(routine.owner, routine.routine);
                }
            }

            //destroy, and a coroutine ends with its object; then the reload
            foreach (GameObject dead in doomed)
            {
                objects.Remove(dead);
                routines.RemoveAll(r => r.owner.gameObject == dead);
            }
            doomed.Clear();
            if (reload)
            {
                reload = false;
                Load();
            }
            Time.time += step;
        }

        static T[] Components<T>()
        {
            return objects.SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        static float Distance(Component c, Vector3 point)
        {
            float dx = c.transform.position.x - point.x;
            float dy = c.transform.position.y - point.y;
            return MathF.Sqrt(dx * dx + dy * dy);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour {

        public string text = "";
        public Color color = new Color(0, 0, 0, 1);
    }
}
