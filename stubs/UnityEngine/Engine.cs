// Stand-in for the Unity engine's player loop and services: the scene, Awake/Start/Update,
// coroutines, Time, Input, PlayerPrefs, Debug and Resources. Engine holds the few calls that are
// not Unity's: start a fresh scene, make a prefab, press a key or the mouse, run a frame.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public IEnumerator Steps;
            public int Frame;
            public double ResumeAt;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<object> pressed = new HashSet<object>();
        static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
        static int frameCount;
        static double time;

        /// <summary>Empties the scene and reloads PlayerPrefs from their file.</summary>
        public static void NewScene()
        {
            objects.Clear();
            routines.Clear();
            pressed.Clear();
            Time.timeScale = 1.0f;
            PlayerPrefs.values = null;
        }

        /// <summary>A prefab root: an asset, not part of the scene; its children are created under it.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.prefab = true;
            return prefab;
        }

        /// <summary>Seen by Input.GetKeyDown during the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        /// <summary>Seen by Input.GetMouseButtonDown during the next frame only.</summary>
        public static void PressMouse(int button)
        {
            pressed.Add(button);
        }

        internal static bool IsPressed(object input)
        {
            return pressed.Contains(input);
        }

        /// <summary>One frame of that many seconds: Starts, Updates, then the coroutines that are due.</summary>
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;

            Component[] fresh;
            while ((fresh = Live().Where(c => !c.started).ToArray()).Length > 0)
            {
                foreach (Component component in fresh)
                {
                    component.started = true;
                    Call(component, "Start");
                }
            }

            foreach (Component component in Live().ToArray())
            {
                if (component.gameObject.inScene && component.gameObject.activeInHierarchy)
                    Call(component, "Update");
            }

            foreach (Routine routine in routines.ToArray())
            {
                if (routine.Frame < frameCount && time >= routine.ResumeAt)
                    Step(routine);
            }

            pressed.Clear();
        }

        internal static IEnumerable<Component> SceneComponents()
        {
            return objects.Where(g => g.inScene).SelectMany(g => g.components);
        }

        static IEnumerable<Component> Live()
        {
            return SceneComponents().Where(c => c.awoken && c.gameObject.activeInHierarchy);
        }

        internal static void Awake(Component component)
        {
            if (component.awoken || !component.gameObject.inScene || !component.gameObject.activeInHierarchy)
                return;
            component.awoken = true;
            Call(component, "Awake");
        }

        internal static void AwakeTree(GameObject gameObject)
        {
            foreach (GameObject each in gameObject.Tree())
                foreach (Component component in each.components.ToArray())
                    Awake(component);
        }

        static void Call(Component component, string name)
        {
            var key = (component.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void StartRoutine(IEnumerator steps)
        {
            Step(new Routine { Steps = steps });
        }

        static void Step(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.Steps.MoveNext())
                return;
            WaitForSeconds wait = routine.Steps.Current as WaitForSeconds;
            routine.Frame = frameCount;
            routine.ResumeAt = wait == null ? 0.0 : time + wait.seconds;
            routines.Add(routine);
        }

        /// <summary>Copies the hierarchy; references inside it point at the copies.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var copies = new Dictionary<object, object>();
            GameObject copy = CopyTree(original, copies);
            copy.name = original.name + "(Clone)";
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (System.Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value != null && copies.TryGetValue(value, out object replacement))
                            field.SetValue(component, replacement);
                    }
                }
            }
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.active = original.active;
            copy.components.Clear();
            copies[original] = copy;
            foreach (Component component in original.components)
            {
                Component each = (Component)component.ShallowCopy();
                each.gameObject = copy;
                each.awoken = each.started = false;
                copy.components.Add(each);
                copies[component] = each;
                if (each is Transform transform)
                {
                    copy.transform = transform;
                    transform.parentTransform = null;
                    transform.children = new List<Transform>();
                }
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, copies);
                childCopy.transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public static class Time
    {
        /// <summary>The frame's length times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1.0f;
    }

    /// <summary>
    /// Only four keys, numbered from 0; Unity's KeyCode has the whole keyboard and gives Space and
    /// the letters their character codes.
    /// </summary>
    public enum KeyCode
    {
        Space,
        A,
        S,
        D
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.IsPressed(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Engine.IsPressed(button);
        }
    }

    /// <summary>Ints kept in the file named by PLAYERPREFS_FILE (default playerprefs.txt), one "key=value" a line.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;

        static string FilePath
        {
            get { return System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int split = line.LastIndexOf('=');
                            values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            // Each SetInt rewrites the whole file at once; Unity's PlayerPrefs keeps changes in
            // memory until PlayerPrefs.Save or quitting.
            Values[key] = value;
            File.WriteAllLines(FilePath, Values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public static class Resources
    {
        /// <summary>Every scene component of that type, active or not, as an array of that type.</summary>
        public static Object[] FindObjectsOfTypeAll(System.Type type)
        {
            // Finds only components on scene objects, inactive ones included; Unity's version also
            // returns prefabs and other loaded assets, and any Object type rather than components
            // alone.
            Component[] found = Engine.SceneComponents().Where(type.IsInstanceOfType).ToArray();
            Object[] result = (Object[])System.Array.CreateInstance(type, found.Length);
            System.Array.Copy(found, result, found.Length);
            return result;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        /// <summary>Counts scaled time.</summary>
        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
