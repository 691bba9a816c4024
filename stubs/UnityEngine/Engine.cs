// Stand-in for the part of the Unity player that runs the scripts: the frame loop, messages sent by reflection
// (Awake, Start, Update, LateUpdate, OnGUI, OnDestroy), coroutines, deferred destruction and scene loads,
// and the EventSystem's pointer events. The host (example/) registers a builder for each scene and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName;
        public static bool quitRequested;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        internal static string pendingScene;
        static bool building;
        static GameObject pressed;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> activeObjects { get { return objects.Where(g => g.activeInHierarchy).ToList(); } }

        public static GameObject Find(string name)
        {
            return objects.LastOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) Remove(g);
            toDestroy.Clear();
            coroutines.Clear();
            pendingScene = sceneName = null;
            pressed = null;
            quitRequested = false;
            Time.time = 0;
            Input.Clear();
        }

        public static void Start(string scene)
        {
            SceneManagement.SceneManager.LoadScene(scene);
            EndOfFrame();
        }

        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (Behaviour b in Behaviours())
                if (b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            Pointer();
            Send("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.frame != frame && c.resumeAt <= Time.time && coroutines.Contains(c) && !c.Step()) coroutines.Remove(c);
            }
            Send("LateUpdate");
            // OnGUI is sent once per frame with a single event, ScrollWheel when a scroll was set
            // and Repaint otherwise, while Unity calls OnGUI several times a frame, once for each
            // layout, repaint and input event.
            Event.current = Input.scroll.HasValue ? new Event { type = EventType.ScrollWheel, delta = Input.scroll.Value } : new Event { type = EventType.Repaint };
            Send("OnGUI");
            EndOfFrame();
            Input.EndFrame();
        }

        static void EndOfFrame()
        {
            foreach (Object o in toDestroy.ToList())
            {
                if (o is GameObject g) Remove(g);
                else if (o is Component c && !c.destroyed) { Kill(c); c.gameObject.components.Remove(c); }
            }
            toDestroy.Clear();
            if (pendingScene == null) return;
            sceneName = pendingScene;
            pendingScene = null;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Remove(g);
            building = true;
            try { scenes[sceneName](); }
            finally { building = false; }
            foreach (GameObject g in objects.ToList()) Wake(g);
            SceneManagement.SceneManager.Loaded(sceneName);
        }

        static void Remove(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform child in g.transform) Remove(child.gameObject);
            g.destroyed = true;
            foreach (Component c in g.components.ToList()) Kill(c);
            g.transform.parent = null;
            objects.Remove(g);
        }

        static void Kill(Component c)
        {
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
        }

        internal static void Wake(GameObject g)
        {
            if (building || !g.activeInHierarchy || !objects.Contains(g)) return;
            foreach (Component c in g.components.ToList())
                if (!c.awoken && !c.destroyed && g.activeInHierarchy) { c.awoken = true; Send(c, "Awake"); }
            foreach (Transform child in g.transform) Wake(child.gameObject);
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + "(Clone)", true, original.transform is RectTransform) { activeSelfValue = original.activeSelf };
            copy.transform.SetParent(parent, false);
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                foreach (FieldInfo f in Serializer.Fields(c.GetType(), true)) f.SetValue(clone, f.GetValue(c));
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform) Copy(child.gameObject, copy.transform).transform.localPosition = child.localPosition;
            return copy;
        }

        static List<Behaviour> Behaviours()
        {
            return objects.ToList().SelectMany(g => g.components.ToList()).OfType<Behaviour>().ToList();
        }

        static void Send(string message)
        {
            foreach (Behaviour b in Behaviours())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Send(b, message);
        }

        static void Send(Component c, string message)
        {
            MethodInfo m = Method(c.GetType(), message);
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        static MethodInfo Method(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return messages[(type, name)] = found;
        }

        static void Pointer()
        {
            var data = new PointerEventData { pressPosition = Input.mousePosition, pressEventCamera = Camera.main };
            if (Input.GetMouseButtonDown(0))
            {
                pressed = Raycast(Input.mousePosition);
                Handler<IPointerDownHandler>(pressed)?.OnPointerDown(data);
            }
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                IPointerClickHandler click = Handler<IPointerClickHandler>(Raycast(Input.mousePosition));
                if (click != null && click == Handler<IPointerClickHandler>(pressed))
                    click.OnPointerClick(data);
                pressed = null;
            }
        }

        static T Handler<T>(GameObject hit) where T : class
        {
            for (Transform t = hit ? hit.transform : null; t != null; t = t.parent)
            {
                T handler = t.gameObject.components.OfType<Behaviour>().FirstOrDefault(b => b is T && b.isActiveAndEnabled && !b.destroyed) as T;
                if (handler != null) return handler;
            }
            return null;
        }

        static GameObject Raycast(Vector2 screen)
        {
            List<GameObject> active = objects.Where(g => g.activeInHierarchy).ToList();
            // Only RectTransform objects with an interactable, enabled Selectable can be hit,
            // tested against a box of sizeDelta around their position; Unity's graphic raycaster
            // also hits plain graphics such as images, which then block clicks to what lies behind
            // them.
            GameObject ui = active.LastOrDefault(g => g.transform is RectTransform r && g.components.OfType<UI.Selectable>().Any(s => s.interactable && s.enabled)
                && Mathf.Abs(screen.x - r.position.x) <= r.sizeDelta.x / 2 && Mathf.Abs(screen.y - r.position.y) <= r.sizeDelta.y / 2);
            if (ui != null || Camera.main == null) return ui;
            Vector3 world = Camera.main.ScreenToWorldPoint(screen);
            return active.Where(g => g.components.OfType<Collider2D>().Any(c => c.enabled && c.OverlapPoint(world)))
                .Reverse().OrderBy(g => g.transform.position.z).FirstOrDefault();
        }
    }
}
