// Stand-in for Unity's packages (Input System, uGUI, TextMesh Pro, Cinemachine) and its scene manager:
// what src/ calls, holding values that the host sets.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Started, Performed, Canceled }

    public class InputAction
    {
        bool enabled;
        internal object value;

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;
        /// <summary>
        /// A stored value of another type gives default here, unlike the Input System, which
        /// throws.
        /// </summary>
        public TValue ReadValue<TValue>() where TValue : struct => enabled && value is TValue v ? v : default;

        public struct CallbackContext
        {
            internal InputActionPhase phase;
            internal object value;

            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;
            public TValue ReadValue<TValue>() where TValue : struct => value is TValue v ? v : default;
        }
    }

    public class InputActionReference : ScriptableObject
    {
        public InputAction action { get; private set; }

        public static InputActionReference Create(InputAction action)
        {
            var reference = CreateInstance<InputActionReference>();
            reference.action = action;
            return reference;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public GameObject pointerDrag;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : UnityEngine.MonoBehaviour
    {
        /// <summary>The camera's body: here the T component on the same object.</summary>
        public T GetCinemachineComponent<T>() => GetComponent<T>();
    }

    public class Cinemachine3rdPersonFollow : UnityEngine.MonoBehaviour
    {
        public float CameraDistance = 2f;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>
        /// Clears and rebuilds the scene at once, unlike Unity, which loads it at the start of the
        /// next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            UnityHost.ClearObjects();
            build();
        }
    }
}
