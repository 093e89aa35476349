// Stand-in for Unity's player loop: host/ calls Engine.Frame() to run one frame (Start, Update,
// OnGUI, due coroutines, end of frame and destroys, then time advances), registers the scene
// builders and presses keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double at)> pendingDestroys = new List<(Object, double)>();
        internal static double time;
        internal static int frame;
        internal static KeyCode? pressed, down;

        /// <summary>Scene builders by scene name: each creates that scene's objects.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Texts drawn by GUI.Label in the last frame.</summary>
        public static readonly List<string> GuiTexts = new List<string>();
        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> Roots
        {
            get { return objects.Where(go => go.transform.parent == null).ToList(); }
        }

        public static void PressKey(KeyCode key)
        {
            pressed = key;
        }

        /// <summary>Destroys every object and forgets all engine state, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots)
            {
                DestroyNow(root);
            }
            coroutines.Clear();
            pendingDestroys.Clear();
            GuiTexts.Clear();
            time = 0;
            QuitRequested = false;
            pressed = down = null;
            SceneManagement.SceneManager.active = default;
        }

        public static void Frame()
        {
            down = pressed;
            pressed = null;
            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.started && Alive(mb))
                {
                    mb.started = true;
                    // Start is invoked like any parameterless method and its return value is
                    // dropped, so an IEnumerator Start never runs as a coroutine here, unlike
                    // Unity, which starts it as one.
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started && Alive(mb))
                {
                    Send(mb, "Update");
                }
            }
            // No LateUpdate is ever sent in this stub, unlike Unity, which calls it on every live
            // behaviour after Update.
            GuiTexts.Clear();
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started && Alive(mb))
                {
                    Send(mb, "OnGUI");
                }
            }
            // Waiting coroutines resume here, after OnGUI. Unity resumes yield-null and
            // WaitForSeconds coroutines after Update and before LateUpdate and OnGUI.
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && !c.waitingChild && !c.endOfFrame && (c.resumeAt > 0 ? time >= c.resumeAt - 1e-6 : frame >= c.resumeFrame))
                {
                    Step(c);
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && c.endOfFrame)
                {
                    c.endOfFrame = false;
                    Step(c);
                }
            }
            foreach (var d in pendingDestroys.ToList())
            {
                if (d.at <= time + 1e-6)
                {
                    pendingDestroys.Remove(d);
                    DestroyNow(d.obj);
                }
            }
            coroutines.RemoveAll(c => c.done);
            down = null;
            time += Time.deltaTime;
            frame++;
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Alive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        // Runs a coroutine to its next yield and decides when it resumes.
        internal static void Step(Coroutine c)
        {
            if (c.done || (c.owner != null && (c.owner.destroyed || (c.owner.gameObject != null && !c.owner.gameObject.activeInHierarchy))))
            {
                c.done = true;
                return;
            }
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                if (c.parent != null)
                {
                    c.parent.waitingChild = false;
                    Step(c.parent);
                }
                return;
            }
            c.resumeAt = 0;
            c.resumeFrame = frame + 1;
            switch (c.routine.Current)
            {
                case WaitForSeconds w:
                    c.resumeAt = time + w.seconds;
                    break;
                case WaitForEndOfFrame _:
                    c.endOfFrame = true;
                    break;
                case IEnumerator nested:
                    c.waitingChild = true;
                    var child = new Coroutine { routine = nested, owner = c.owner, parent = c };
                    coroutines.Add(child);
                    Step(child);
                    break;
            }
        }

        internal static void Send(Behaviour target, string message)
        {
            MethodInfo m = null;
            for (Type t = target.GetType(); m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            try
            {
                m?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed)
            {
                Send(mb, "OnEnable");
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));
        }

        internal static void Activate(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                foreach (MonoBehaviour mb in Tree(go).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                {
                    Wake(mb);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                foreach (MonoBehaviour mb in Tree(go).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                {
                    if (mb.awoken && mb.enabled)
                    {
                        Send(mb, "OnDisable");
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                Deactivate(go);
                foreach (GameObject g in Tree(go).ToList())
                {
                    foreach (Component c in g.components)
                    {
                        if (c is MonoBehaviour mb && mb.awoken)
                        {
                            Send(mb, "OnDestroy");
                        }
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parent = null;
            }
            else if (obj is Component c)
            {
                // Destroying a single MonoBehaviour sends it only OnDisable in this stub; Unity
                // also sends it OnDestroy once it has been awoken.
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy)
                {
                    Send(mb, "OnDisable");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }
    }
}
