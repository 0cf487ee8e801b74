/*
 * Zooms a Cinemachine third-person camera. Each frame it reads a float input action and moves the
 * follow distance against that reading, then clamps it between minDistance and maxDistance. The
 * action is enabled and disabled along with the component.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(CinemachineVirtualCamera))]
public class AlienCameraZoom : MonoBehaviour
{
    public InputActionReference zoomAction;

    public float zoomSpeed = 2f;
    public float minDistance = 2f;
    public float maxDistance = 8f;

    Cinemachine3rdPersonFollow body;

    void Awake()
    {
        body = GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<Cinemachine3rdPersonFollow>();
    }

    void OnEnable()
    {
        zoomAction.action.Enable();
    }

    void OnDisable()
    {
        zoomAction.action.Disable();
    }

    void Update()
    {
        float scroll = zoomAction.action.ReadValue<float>();

        // Near-zero readings are ignored, so idle input leaves the distance untouched.
        if (Mathf.Abs(scroll) < 0.01f)
            return;

        // Positive input shortens the distance. With zoomSpeed 2, a reading of 1 moves the
        // distance from 5 to 3.
        body.CameraDistance -= scroll * zoomSpeed;
        body.CameraDistance = Mathf.Clamp(
            body.CameraDistance,
            minDistance,
            maxDistance
        );
    }
}
