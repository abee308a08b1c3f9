// Stand-in for the Unity engine: game objects, components, the GUI elements, input, time,
// PlayerPrefs and the other services the game calls, plain fields where Unity keeps state.
// Player (Player.cs) runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";

        /// <summary>The components of that type on active objects.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Player.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public void SendMessage(string method, object argument = null) { gameObject.SendMessage(method, argument); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        bool ActiveSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Player.Objects.Add(this);
        }

        public Transform transform { get { return (Transform)Components[0]; } }
        public bool activeSelf { get { return ActiveSelf; } }
        public bool activeInHierarchy { get { return ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return ActiveSelf; } set { ActiveSelf = value; } }
        public void SetActive(bool value) { ActiveSelf = value; }

        /// <summary>Sets this object and everything under it active or not.</summary>
        public void SetActiveRecursively(bool value)
        {
            foreach (GameObject o in Player.Objects)
                for (Transform part = o.transform; part != null; part = part.parent)
                    if (part == transform)
                        o.ActiveSelf = value;
        }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            // The name is copied once here, unlike Unity, where a component's name is always its
            // game object's current name.
            component.name = name;
            Components.Add(component);
            if (component is MonoBehaviour behaviour)
                Player.Behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return Components.FirstOrDefault(type.IsInstanceOfType); }
        public Component GetComponent(string type) { return Components.FirstOrDefault(c => c.GetType().Name == type); }

        /// <summary>Calls the method on every behaviour of this object; an IEnumerator result runs as its coroutine.</summary>
        public void SendMessage(string method, object argument = null)
        {
            foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo info = behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
                // A message that no behaviour answers is skipped silently in this stub, unlike
                // Unity, which by default logs an error when nothing receives it.
                if (info == null)
                    continue;
                object result = info.Invoke(behaviour, info.GetParameters().Length == 0 ? null : new[] { argument });
                if (result is IEnumerator routine)
                    behaviour.StartCoroutine(routine);
            }
        }

        public static GameObject Find(string name) { return Player.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
    }

    public class Transform : Component
    {
        Transform Parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return Parent; }
            set
            {
                Vector3 keptPosition = position;
                Quaternion keptRotation = rotation;
                Parent = value;
                position = keptPosition;
                rotation = keptRotation;
            }
        }

        public Vector3 position
        {
            // World position ignores every localScale in this stub, unlike Unity, where a parent's
            // scale also scales the child's offset.
            get { return Parent == null ? localPosition : Parent.position + Parent.rotation * localPosition; }
            set { localPosition = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * (value - Parent.position); }
        }

        public Quaternion rotation
        {
            get { return Parent == null ? localRotation : Parent.rotation * localRotation; }
            set { localRotation = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position); }
        public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> Routines = new Stack<IEnumerator>();
        internal MonoBehaviour Owner;
        internal string Name;
        internal int ResumeFrame;
        internal float ResumeTime;
        internal bool Done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken, Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A compiler-made iterator is named "<Method>d__N", which gives its method's name.
            string typeName = routine.GetType().Name;
            int end = typeName.IndexOf('>');
            return Player.Start(this, routine, end > 1 ? typeName.Substring(1, end - 1) : typeName);
        }

        public Coroutine StartCoroutine(string method, object argument = null)
        {
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return Player.Start(this, (IEnumerator)info.Invoke(this, info.GetParameters().Length == 0 ? null : new[] { argument }), method);
        }

        public void StopCoroutine(string method) { Player.Stop(c => c.Owner == this && c.Name == method); }
        public void StopAllCoroutines() { Player.Stop(c => c.Owner == this); }
    }

    public class WaitForSeconds
    {
        public readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Renderer : Component { public bool enabled = true; }
    public class TrailRenderer : Renderer { public float time; }
    public class Cloth : Component { }
    public class TextMesh : Component { public string text = ""; }
    public class ConstantForce : Component { public Vector3 force; }
    public class ParticleAnimator : Component { public Color[] colorAnimation = new Color[5]; }

    public class ParticleEmitter : Component
    {
        public bool useWorldSpace;
        /// <summary>
        /// Emit does nothing in this stub, unlike Unity, which emits particles.
        /// </summary>
        public void Emit() { }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// Play, Stop and PlayOneShot have empty bodies here, so no sound plays, unlike in Unity.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class GUIElement : Behaviour
    {
        public Rect pixelInset;

        /// <summary>The screen rect: the inset moved by the object's position in screen fractions.</summary>
        public Rect GetScreenRect()
        {
            Vector3 p = transform.position;
            return new Rect(pixelInset.x + p.x * Screen.width, pixelInset.y + p.y * Screen.height, pixelInset.width, pixelInset.height);
        }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public class GUIText : GUIElement
    {
        public string text = "";
        public Material material = new Material();
    }

    public class GUILayer : Behaviour
    {
        /// <summary>The topmost active element whose screen rect holds the point (the highest z, then the last made).</summary>
        public GUIElement HitTest(Vector3 point)
        {
            GUIElement hit = null;
            foreach (GameObject o in Player.Objects)
            {
                GUIElement element = (GUIElement)o.GetComponent(typeof(GUIElement));
                if (element != null && element.enabled && o.activeInHierarchy && element.GetScreenRect().Contains(point)
                    && (hit == null || o.transform.position.z >= hit.transform.position.z))
                    hit = element;
            }
            return hit;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Touches and the mouse are set by the driver for the frame they happen in.</summary>
    public static class Input
    {
        public static List<Touch> Touches = new List<Touch>();
        public static bool MouseDown;
        public static Vector3 mousePosition;
        public static int touchCount { get { return Touches.Count; } }
        public static Touch GetTouch(int index) { return Touches[index]; }
        public static bool GetMouseButtonDown(int button) { return MouseDown && button == 0; }
        /// <summary>
        /// Always false in this stub, so no key ever counts as pressed, unlike in Unity.
        /// </summary>
        public static bool GetKeyDown(string key) { return false; }
    }

    public static class Time
    {
        public static float deltaTime = 1 / 60f;
        public static float time;
    }

    public static class Screen
    {
        /// <summary>
        /// These fields start at fixed values, while Unity reports the real screen size and
        /// density.
        /// </summary>
        public static int width = 480, height = 320;
        public static float dpi = 163;
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Fixed in this stub, never the editor and always LinuxPlayer, while Unity reports where
        /// the game really runs.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// This only prints the address, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[log] " + message); }
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    /// <summary>
    /// Load returns a new blank texture for any path, unlike Unity, which gives null when nothing
    /// is found at that path.
    /// </summary>
    public static class Resources
    {
        /// <summary>Missing art: a blank placeholder texture named after the path.</summary>
        public static Object Load(string path) { return new Texture2D { name = path }; }
    }

    public static class SystemInfo
    {
        /// <summary>Made from this machine and the signed-in alias.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Player.Setting("GAMECENTER_PLAYER", Environment.UserName)));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }

    /// <summary>Strings, ints and floats; Save writes them to a file in the data folder, read back at the next start.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> Values;
        static string FilePath { get { return Path.Combine(Player.DataFolder, "playerprefs.txt"); } }

        static Dictionary<string, string> All
        {
            get
            {
                if (Values == null)
                {
                    Values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            Values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                }
                return Values;
            }
        }

        public static void SetString(string key, string value) { All[key] = value; }
        public static string GetString(string key) { return All.TryGetValue(key, out string v) ? v : ""; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static int GetInt(string key) { int.TryParse(GetString(key), out int v); return v; }

        public static void Save()
        {
            Directory.CreateDirectory(Player.DataFolder);
            File.WriteAllLines(FilePath, All.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }

        /// <summary>Forgets what is held in memory, so the next read comes from the file, as at a new start.</summary>
        public static void Reload() { Values = null; }
    }
}
