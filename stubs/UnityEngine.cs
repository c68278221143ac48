// Stand-in for the Unity engine, which no registry serves and which is not rebuilt: only the
// members that the game's scripts and the host in example/ use. The host runs the frames; what it
// sets or reads is marked "host".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        private bool destroyed;

        // host: Destroy takes effect at the end of the frame, when the host calls DestroyDoomed.
        private static readonly List<Object> doomed = new List<Object>();

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static void Destroy(Object target)
        {
            doomed.Add(target);
        }

        public static void DestroyDoomed()
        {
            foreach (Object target in doomed)
            {
                target.Kill();
            }
            doomed.Clear();
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object left, Object right)
        {
            return ReferenceEquals(left, right) || Dead(left) && Dead(right);
        }

        public static bool operator !=(Object left, Object right)
        {
            return !(left == right);
        }

        private static bool Dead(Object target)
        {
            return ReferenceEquals(target, null) || target.destroyed;
        }
    }

    public class GameObject : Object
    {
        // host: every object of the loaded scenes, in the order they were made.
        public static readonly List<GameObject> all = new List<GameObject>();

        public bool activeSelf = true;

        // host: kept by DontDestroyOnLoad when a level loads.
        public bool kept;

        public string tag = "Untagged";

        public readonly Transform transform;

        public readonly List<Component> components = new List<Component>();

        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = new Transform { gameObject = this, parent = parent };
            parent?.children.Add(transform);
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(found => found.name == name && found.activeInHierarchy);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        internal override void Kill()
        {
            base.Kill();
            all.Remove(this);
            components.ForEach(component => component.Kill());
            transform.children.ForEach(child => child.gameObject.Kill());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;
    }

    public class Transform : Component, IEnumerable
    {
        public Transform parent;

        internal readonly List<Transform> children = new List<Transform>();

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        // host: calls put off by Invoke, made by the host once Time.time reaches due.
        public static readonly List<(MonoBehaviour behaviour, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();

        public void Invoke(string methodName, float time)
        {
            invokes.Add((this, methodName, Time.time + time));
        }
    }

    public static class Time
    {
        // host: advanced by the host.
        public static float time;
    }

    public class Texture : Object
    {
        public Texture(string name)
        {
            this.name = name;
        }
    }

    public class GUITexture : Component
    {
        public Texture texture;

        public Rect pixelInset;

        public bool HitTest(Vector3 screenPosition)
        {
            Rect r = pixelInset;
            return screenPosition.x >= r.x && screenPosition.x < r.x + r.width && screenPosition.y >= r.y && screenPosition.y < r.y + r.height;
        }
    }

    public class GUIText : Component
    {
        public string text;
    }

    public class Collider : Component
    {
    }

    public struct Rect
    {
        public float x, y, width, height;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3 { x = v.x, y = v.y };
        }
    }

    public struct Vector3
    {
        public float x, y, z;
    }

    public static class Screen
    {
        // host: the screen size in pixels.
        public static int width = 1024, height = 768;
    }

    public enum TouchPhase
    {
        Began,
        Stationary
    }

    public struct Touch
    {
        public Vector2 position;

        public TouchPhase phase;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        // host: this frame's touches, and the buttons and keys that went down in it, by name.
        public static Touch[] touches = new Touch[0];

        public static readonly HashSet<string> down = new HashSet<string>();

        public static bool GetButtonDown(string buttonName)
        {
            return down.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key.ToString());
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        // host: set by the host when a level has loaded.
        public static int loadedLevel;

        // host: the level that LoadLevel asked for, loaded at the end of the frame; -1 for none.
        public static int levelToLoad = -1;

        // host: what OpenURL and Quit asked for.
        public static string lastURL;

        public static bool quit;

        public static RuntimePlatform platform;

        public static void LoadLevel(int index)
        {
            levelToLoad = index;
        }

        public static void OpenURL(string url)
        {
            lastURL = url;
        }

        public static void Quit()
        {
            quit = true;
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        // Kept in memory for the run: there is nothing to write.
        public static void Save()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
