// A stand-in for the game engine (see README.md). Host is the stand-in's own host side, not engine
// API: it registers scenes, marks prefabs, takes the player's input and runs frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static int ScreenWidth = 800, ScreenHeight = 600;
        public static string[] LayerNames = { "Default" };
        public static bool QuitRequested;
        // The GUI labels of the last frame.
        public static readonly List<string> Labels = new List<string>();

        internal class Invocation { public MonoBehaviour target; public string method; public double due; public float rate; }

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Component> s_components = new List<Component>();
        internal static readonly List<Object> s_destroyQueue = new List<Object>();
        internal static readonly List<Invocation> s_invokes = new List<Invocation>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
        static readonly HashSet<(Collider, Collider)> s_overlaps = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int s_building, s_frame, s_sceneIndex = -1;
        internal static double s_time;
        static object s_pendingScene;

        // Build index is the order of registration. Nothing wakes while build runs.
        public static void RegisterScene(string name, Action build)
        {
            s_scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static string SceneName(int index) { return index < 0 ? "" : s_scenes[index].Key; }

        // A template: never woken, updated, found or hit.
        public static void MakePrefab(GameObject prefab)
        {
            prefab.m_prefab = true;
            foreach (Transform child in prefab.transform.m_children)
                MakePrefab(child.gameObject);
        }

        // Every object of the loaded scenes, inactive ones too.
        public static IEnumerable<GameObject> Objects { get { return s_objects.Where(go => !go.m_prefab); } }

        public static void Move(float x, float y) { Input.s_mousePosition = new Vector3(x, y); }
        public static void Press(float x, float y) { Move(x, y); Input.s_mouseDown = true; }
        public static void Release(float x, float y) { Move(x, y); Input.s_mouseUp = true; }
        public static void Key(KeyCode key) { Input.s_keysDown.Add(key); }

        // Forgets every object, scene, timer and input.
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
                DestroyNow(go);
            s_components.Clear();
            s_destroyQueue.Clear();
            s_invokes.Clear();
            s_coroutines.Clear();
            s_scenes.Clear();
            s_overlaps.Clear();
            Labels.Clear();
            s_pendingScene = null;
            s_sceneIndex = -1;
            s_time = 0;
            Time.timeSinceLevelLoad = 0;
            QuitRequested = false;
            ClearInput();
        }

        internal static void LoadLater(object scene) { s_pendingScene = scene; }

        public static void Frame()
        {
            s_frame++;
            // Every frame lasts exactly 1/60 s in this stub, unlike Unity, where deltaTime is the
            // measured time since the last frame.
            Time.deltaTime = 1f / 60f;
            s_time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;

            if (Input.s_mouseDown && EventSystem.current != null)
                PressButton();
            foreach (MonoBehaviour behaviour in Running())
                if (!behaviour.m_started && IsRunning(behaviour))
                {
                    behaviour.m_started = true;
                    Call(behaviour, "Start");
                }
            foreach (MonoBehaviour behaviour in Running())
                if (behaviour.m_started && IsRunning(behaviour))
                    Call(behaviour, "Update");

            s_invokes.RemoveAll(i => !i.target);
            foreach (Invocation invocation in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(invocation) || invocation.due > s_time)
                    continue;
                if (invocation.rate > 0)
                    invocation.due += invocation.rate;
                else
                    s_invokes.Remove(invocation);
                Call(invocation.target, invocation.method);
            }
            StepCoroutines(false);
            CheckTriggers();

            foreach (VerticalLayoutGroup group in Object.FindObjectsOfType<VerticalLayoutGroup>())
                group.Arrange();
            foreach (ScrollRect scrollRect in Object.FindObjectsOfType<ScrollRect>())
                scrollRect.Arrange();
            Labels.Clear();
            foreach (MonoBehaviour behaviour in Running())
                if (IsRunning(behaviour))
                    Call(behaviour, "OnGUI");

            StepCoroutines(true);
            DestroyQueued();
            if (s_pendingScene != null)
            {
                LoadScene();
                DestroyQueued();
            }
            ClearInput();
        }

        static void ClearInput()
        {
            Input.s_mouseDown = Input.s_mouseUp = false;
            Input.s_keysDown.Clear();
        }

        static void LoadScene()
        {
            object scene = s_pendingScene;
            int index = scene is string name ? s_scenes.FindIndex(s => s.Key == name) : (int)scene;
            s_pendingScene = null;
            if (index < 0 || index >= s_scenes.Count)
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded: it is not in the build.");
                return;
            }
            foreach (GameObject go in s_objects.ToArray())
                if (go.transform.parent == null && !go.m_dontDestroy)
                    DestroyNow(go);
            s_sceneIndex = index;
            Time.timeSinceLevelLoad = 0;
            s_building++;
            s_scenes[index].Value();
            s_building--;
            WakeAll();
        }

        // Awake, in the order the components were added, for those of active objects.
        internal static void WakeAll()
        {
            if (s_building > 0)
                return;
            foreach (Component component in s_components.ToArray())
                if (!component.m_awoken && IsLive(component))
                {
                    component.m_awoken = true;
                    Call(component, "Awake");
                }
        }

        static bool IsLive(Component component)
        {
            return component && !component.gameObject.m_prefab && component.gameObject.activeInHierarchy;
        }

        internal static IEnumerable<Component> Live() { return s_components.Where(c => c.m_awoken && IsLive(c)); }

        static bool IsRunning(MonoBehaviour behaviour) { return IsLive(behaviour) && behaviour.enabled; }

        static List<MonoBehaviour> Running() { return Live().OfType<MonoBehaviour>().ToList(); }

        // Messages are found by name, whatever their access.
        static void Call(Component target, string method, Collider other = null)
        {
            if (!s_messages.TryGetValue((target.GetType(), method), out MethodInfo found))
            {
                Type[] parameters = other == null ? Type.EmptyTypes : new[] { typeof(Collider) };
                for (Type type = target.GetType(); type != null && found == null; type = type.BaseType)
                    found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
                s_messages[(target.GetType(), method)] = found;
            }
            // As in the engine, what a script throws is logged and the frame goes on.
            try
            {
                found?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, other == null ? null : new object[] { other }, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in s_coroutines.ToArray())
                if (!coroutine.owner)
                    s_coroutines.Remove(coroutine);
                else if ((coroutine.routine.Current is WaitForEndOfFrame) == endOfFrame && (endOfFrame || coroutine.frame < s_frame))
                    coroutine.Step();
        }

        // A trigger that starts to overlap another collider tells its behaviours.
        static void CheckTriggers()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            // Only the trigger's own behaviours get OnTriggerEnter, with no Rigidbody needed and
            // no OnTriggerStay or OnTriggerExit. Unity sends the message to both objects and needs
            // a Rigidbody on at least one of them.
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
                foreach (Collider other in colliders.Where(c => c != trigger))
                {
                    if (!trigger.bounds.Intersects(other.bounds))
                        s_overlaps.Remove((trigger, other));
                    else if (s_overlaps.Add((trigger, other)))
                        foreach (MonoBehaviour behaviour in trigger.gameObject.m_components.OfType<MonoBehaviour>())
                            Call(behaviour, "OnTriggerEnter", other);
                }
        }

        // Active UI objects whose rectangle holds the point, top-most (drawn last) first.
        internal static List<GameObject> UIHits(Vector2 point)
        {
            List<GameObject> hits = new List<GameObject>();
            foreach (GameObject root in s_objects.Where(go => go.transform.parent == null && !go.m_prefab))
                CollectHits(root.transform, point, hits);
            hits.Reverse();
            return hits;
        }

        static void CollectHits(Transform t, Vector2 point, List<GameObject> hits)
        {
            if (!t.gameObject.activeSelf)
                return;
            if (t is RectTransform rectTransform)
            {
                Vector3[] corners = new Vector3[4];
                rectTransform.GetWorldCorners(corners);
                if (point.x >= corners[0].x && point.x <= corners[2].x && point.y >= corners[0].y && point.y <= corners[2].y)
                    hits.Add(t.gameObject);
            }
            foreach (Transform child in t.m_children)
                CollectHits(child, point, hits);
        }

        // The top-most UI object under the pointer, or its nearest parent with a Button.
        static void PressButton()
        {
            List<GameObject> hits = UIHits(Input.mousePosition);
            // The click fires on the press, and any active RectTransform under the pointer counts,
            // even one without a Graphic. Unity fires onClick on release over the same object, and
            // its raycaster only hits graphics.
            Button button = hits.Count > 0 ? hits[0].transform.GetComponentInParent<Button>() : null;
            if (button != null)
                button.onClick.Invoke();
        }

        static void DestroyQueued()
        {
            foreach (Object obj in s_destroyQueue.ToArray())
                DestroyNow(obj);
            s_destroyQueue.Clear();
            s_components.RemoveAll(c => c.m_destroyed);
        }

        static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            obj.m_destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.m_components.Remove(component);
                return;
            }
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform.m_children.ToArray())
                DestroyNow(child.gameObject);
            foreach (Component part in go.m_components)
                part.m_destroyed = true;
            go.transform.SetParent(null, false);
            s_objects.Remove(go);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Quit only sets QuitRequested, which ends Program's input loop, whereas Unity closes the
        /// player.
        /// </summary>
        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    /// <summary>
    /// Only three keys exist in this stub, unlike Unity's full KeyCode list.
    /// </summary>
    public enum KeyCode { Space, Escape, I }

    public static class Input
    {
        internal static Vector3 s_mousePosition;
        internal static bool s_mouseDown, s_mouseUp;
        internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return s_mousePosition; } }
        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 can report a press or release here; buttons 1 and 2 always give false,
        /// unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    // Kept in the file that PLAYERPREFS_FILE names (default: playerprefs.txt in the working folder).
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live as key=value lines in a text file that every call reads again, rather than
        /// in Unity's platform store. A missing key gives 0, as in Unity.
        /// </summary>
        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

        static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
                : new Dictionary<string, string>();
        }

        public static int GetInt(string key) { return Read().TryGetValue(key, out string value) ? int.Parse(value) : 0; }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> all = Read();
            all[key] = value.ToString();
            File.WriteAllLines(FilePath, all.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get { return Host.SceneName(buildIndex); } }
    }

    // A load takes place at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Host.LoadLater(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Host.LoadLater(sceneName); }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.s_sceneIndex }; }
    }
}
