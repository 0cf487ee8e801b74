using UnityEngine;

/// <summary>
/// Pulls the spider toward the surface it clings to.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class AlienSpiderStick : MonoBehaviour
{
    [Header("Links")]
    public AlienSpiderSurface surface;

    [Header("Stick")]
    public float stickForce = 40f;

    Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void Tick()
    {
        rb.AddForce(-surface.SmoothNormal * stickForce, ForceMode.Acceleration);
    }
}
