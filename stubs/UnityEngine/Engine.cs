// Stand-in for the Unity player loop: scenes and prefabs registered by the host, Awake/Start/Update/OnGUI, Invoke, coroutines and deferred loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class PendingInvoke
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
        }

        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
        static List<Object> s_ToDestroy = new List<Object>();
        static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly Dictionary<string, Func<GameObject>> s_Prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int s_Building;
        static int s_PendingLevel = -1;
        static AsyncOperation s_PendingOperation;

        internal static int s_LoadedLevel = -1;
        internal static List<string> s_Gui = new List<string>();
        internal static List<string> s_LastGui = new List<string>();
        internal static string s_GuiClick;

        public static readonly List<string> Output = new List<string>();

        public static IList<string> LastFrameGui { get { return s_LastGui; } }

        static int s_Repeats;

        public static void Print(string line)
        {
            bool repeated = Output.Count > 0 && Output[Output.Count - 1] == line;
            Output.Add(line);
            if (repeated)
            {
                s_Repeats++;
                return;
            }
            if (s_Repeats > 0)
                Console.WriteLine("  (the line above " + s_Repeats + " more times)");
            s_Repeats = 0;
            Console.WriteLine(line);
        }

        public static void RegisterScene(string name, Action build)
        {
            s_Scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void RegisterPrefab(string name, Func<GameObject> build)
        {
            s_Prefabs[name] = build;
        }

        public static void ClickGuiButton(string label)
        {
            s_GuiClick = label;
        }

        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
                DestroyNow(go);
            s_Invokes.Clear();
            s_Coroutines.Clear();
            s_ToDestroy.Clear();
            s_Scenes.Clear();
            s_Prefabs.Clear();
            s_PendingLevel = -1;
            s_LoadedLevel = -1;
            s_Gui.Clear();
            s_LastGui.Clear();
            s_GuiClick = null;
            Output.Clear();
            Time.time = 0;
            Input.Reset();
            PlayerPrefs.DeleteAll();
            LeanTween.Reset();
            Advertisements.Advertisement.Reset();
            GooglePlayServer.Reset();
        }

        public static IEnumerable<GameObject> Roots()
        {
            return s_Objects.FindAll(go => go.transform.parent == null);
        }

        public static int SceneIndex(string name)
        {
            return s_Scenes.FindIndex(s => s.Key == name);
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < s_Scenes.Count ? s_Scenes[index].Key : string.Empty;
        }

        internal static void RequestLoad(int index, AsyncOperation operation)
        {
            s_PendingLevel = index;
            s_PendingOperation = operation;
        }

        public static void LoadScene(string name)
        {
            int index = SceneIndex(name);
            foreach (GameObject root in Roots())
                if (!root.m_KeptOnLoad)
                    DestroyNow(root);
            s_LoadedLevel = index;
            List<GameObject> before = new List<GameObject>(s_Objects);
            s_Building++;
            s_Scenes[index].Value();
            s_Building--;
            foreach (GameObject root in Roots())
                if (!before.Contains(root))
                    Wake(root);
            foreach (Component c in ActiveComponents())
                Send(c, "OnLevelWasLoaded", index);
        }

        internal static GameObject BuildAndWake(Func<GameObject> build)
        {
            s_Building++;
            GameObject go = build();
            s_Building--;
            Wake(go);
            return go;
        }

        internal static void Wake(GameObject go)
        {
            if (s_Building > 0 || go.m_Destroyed || !go.activeInHierarchy)
                return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Awoken || c.m_Destroyed || !go.activeInHierarchy)
                    continue;
                c.m_Awoken = true;
                // Only Awake is sent here, while Unity also calls OnEnable on each enabled script
                // right after its Awake.
                Send(c, "Awake");
            }
            foreach (Transform child in go.transform)
                Wake(child.gameObject);
        }

        public static List<Component> ActiveComponents()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject root in Roots())
                CollectActive(root, list);
            return list;
        }

        static void CollectActive(GameObject go, List<Component> list)
        {
            if (!go.m_ActiveSelf)
                return;
            foreach (Component c in go.m_Components)
                if (!(c is Transform) && c.m_Awoken)
                    list.Add(c);
            foreach (Transform child in go.transform.m_Children)
                CollectActive(child.gameObject, list);
        }

        public static void SendToAll(string method, params object[] args)
        {
            foreach (Component c in ActiveComponents())
                Send(c, method, args);
        }

        /// <summary>
        /// Calls a message by name as Unity does: the most derived declaration wins, private ones included.
        /// </summary>
        internal static object Send(Component target, string method, params object[] args)
        {
            if (target.m_Destroyed)
                return null;
            var key = (target.GetType(), method, args.Length);
            MethodInfo info;
            if (!s_Methods.TryGetValue(key, out info))
            {
                for (Type t = target.GetType(); t != null && info == null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == method && m.GetParameters().Length == args.Length)
                            info = m;
                s_Methods[key] = info;
            }
            if (info == null)
                return null;
            try
            {
                return info.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        public static void Report(Exception e)
        {
            Print("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        public static void Step(float deltaTime)
        {
            Time.time += deltaTime;

            foreach (Component c in ActiveComponents())
            {
                if (c.m_Started || c.m_Destroyed || !c.gameObject.activeInHierarchy)
                    continue;
                c.m_Started = true;
                Send(c, "Start");
            }
            foreach (Component c in ActiveComponents())
                if (c.m_Started && !c.m_Destroyed && c.gameObject.activeInHierarchy)
                    Send(c, "Update");

            foreach (PendingInvoke i in s_Invokes.ToArray())
            {
                if (i.Due > Time.time || !s_Invokes.Remove(i))
                    continue;
                Send(i.Owner, i.Method);
            }

            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                // Any yielded value other than an unfinished AsyncOperation resumes the routine on
                // the next Step, unlike Unity, where WaitForSeconds and similar yield instructions
                // hold the routine until their condition is met.
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy)
                    s_Coroutines.Remove(co);
                else if (!(co.m_Routine.Current is AsyncOperation op && !op.isDone) && !Advance(co))
                    s_Coroutines.Remove(co);
            }

            LeanTween.Step(deltaTime);

            s_Gui = new List<string>();
            foreach (Component c in ActiveComponents())
                if (!c.m_Destroyed && c.gameObject.activeInHierarchy)
                    Send(c, "OnGUI");
            s_LastGui = s_Gui;
            s_GuiClick = null;
            Input.EndFrame();

            if (s_PendingLevel >= 0)
            {
                int level = s_PendingLevel;
                AsyncOperation op = s_PendingOperation;
                s_PendingLevel = -1;
                LoadScene(SceneName(level));
                if (op != null)
                    op.isDone = true;
            }
            foreach (Object o in s_ToDestroy.ToArray())
                DestroyNow(o);
            s_ToDestroy.Clear();
        }

        internal static bool Advance(Coroutine co)
        {
            try
            {
                return co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                return false;
            }
        }

        internal static void DestroyAtEndOfFrame(Object obj)
        {
            s_ToDestroy.Add(obj);
        }

        /// <summary>
        /// No OnDestroy message reaches the destroyed components, unlike Unity, which calls
        /// OnDestroy on each script whose object had been active.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform)
                DestroyNow(child.gameObject);
            go.transform.SetParent(null);
            foreach (Component c in go.m_Components)
                c.m_Destroyed = true;
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }
    }
}
