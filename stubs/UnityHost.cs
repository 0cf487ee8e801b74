// Stand-in for Unity (not the engine): the player loop, and the host calls with which the example and the tests
// play the editor's and the player's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class UnityHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object target, float time)> pendingDestroys = new List<(Object, float)>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        class Routine { public MonoBehaviour owner; public IEnumerator body; public bool fixedStep; public int queuedFrame, queuedStep; }
        static List<Routine> routines = new List<Routine>();
        static int frame, step;

        /// <summary>True once Application.Quit has been called.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed && !g.isAsset).ToList();

        static IEnumerable<Component> LiveComponents() => LiveObjects().SelectMany(g => g.components).ToList();

        static MethodInfo Message(Type type, string name, int arguments)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
            return messages[(type, name)] = found;
        }

        /// <summary>Calls a Unity message; an exception is logged, as the engine does, and play goes on.</summary>
        internal static void Send(Component target, string name, params object[] arguments)
        {
            MethodInfo method = Message(target.GetType(), name, arguments.Length);
            try { method?.Invoke(target, arguments); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void SendToObject(GameObject target, string name, object argument)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().Where(b => b.awoken && !b.destroyed).ToList())
                Send(b, name, argument);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) =>
            Advance(new Routine { owner = owner, body = body });

        static void Advance(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.body.MoveNext()) return;
            // Any yielded value other than WaitForFixedUpdate, WaitForSeconds or a nested
            // IEnumerator included, resumes after one frame here, unlike Unity, which waits out
            // the seconds or runs the nested routine to its end first.
            routine.fixedStep = routine.body.Current is WaitForFixedUpdate;
            routine.queuedFrame = frame;
            routine.queuedStep = step;
            routines.Add(routine);
        }

        static void Resume(bool fixedStep)
        {
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                if (r.fixedStep == fixedStep && (fixedStep ? r.queuedStep < step : r.queuedFrame < frame))
                    Advance(r);
            }
        }

        static void Wake()
        {
            foreach (Component c in LiveComponents().Where(c => !c.awoken))
            {
                if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
                c.awoken = true;
                Send(c, "Awake");
                if (c is Behaviour b && b.IsLive) Send(c, "OnEnable");
            }
            foreach (Component c in LiveComponents().Where(c => c.awoken && !c.started))
            {
                if (c is Behaviour b && !b.IsLive) continue;
                c.started = true;
                Send(c, "Start");
            }
        }

        static void Tick(string message)
        {
            foreach (Behaviour b in LiveComponents().OfType<MonoBehaviour>().Where(b => b.started))
                if (b.IsLive) Send(b, message);
        }

        static void DestroyNow(Object target)
        {
            if (target is null || target.destroyed) return;
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyNow(c);
                go.transform.parentTransform?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                return;
            }
            if (target is Component component)
            {
                if (component is Behaviour b && b.IsLive) Send(b, "OnDisable");
                if (component.awoken) Send(component, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            target.destroyed = true;
        }

        internal static void ClearObjects()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear();
            pendingDestroys.Clear();
            routines.Clear();
            Physics.Reset();
        }

        // ================= HOST CALLS =================

        /// <summary>Runs frames of 0.02 s: wake, FixedUpdate, physics, Update, coroutines, destroys.</summary>
        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                frame++;
                keysDown.Clear();
                keysDown.UnionWith(keysPressed);
                keysPressed.Clear();
                Wake();
                // Exactly one FixedUpdate and one physics step run per frame here, unlike Unity,
                // which runs as many fixed steps as the elapsed time calls for, zero or several.
                Tick("FixedUpdate");
                Physics.Step();
                step++;
                Resume(true);
                Tick("Update");
                Resume(false);
                foreach (var pending in pendingDestroys.Where(p => p.time <= Time.time).ToList())
                {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.target);
                }
                Time.time += Time.deltaTime;
            }
        }

        /// <summary>Empties the scene and resets time, keys and the quit flag, for tests.</summary>
        public static void ClearScene()
        {
            ClearObjects();
            keysDown.Clear();
            keysPressed.Clear();
            Time.time = 0f;
            QuitRequested = false;
        }

        public static void RegisterScene(string name, Action build) => SceneManager.scenes[name] = build;

        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) => keysPressed.Add(key);

        /// <summary>Takes an object out of the scene, as a prefab asset: only its clones play.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            foreach (GameObject g in prefab.Subtree()) g.isAsset = true;
        }

        /// <summary>The context that PlayerInput hands a script's handler.</summary>
        public static InputAction.CallbackContext Context(InputActionPhase phase, object value = null) =>
            new InputAction.CallbackContext { phase = phase, value = value };

        public static void SetValue(InputAction action, object value) => action.value = value;

        /// <summary>Drags an object by delta onto target (or nothing), in the order of Unity's EventSystem.</summary>
        public static void Drag(GameObject dragged, GameObject target, Vector2 position, Vector2 delta)
        {
            var data = new PointerEventData { position = position, delta = delta, pointerDrag = dragged };
            // Handlers are found on the given objects only, with no raycast and no search up the
            // parents as Unity's EventSystem does.
            foreach (var h in dragged.components.OfType<IBeginDragHandler>().ToList()) h.OnBeginDrag(data);
            foreach (var h in dragged.components.OfType<IDragHandler>().ToList()) h.OnDrag(data);
            if (target != null)
                foreach (var h in target.components.OfType<IDropHandler>().ToList()) h.OnDrop(data);
            foreach (var h in dragged.components.OfType<IEndDragHandler>().ToList()) h.OnEndDrag(data);
        }
    }
}
