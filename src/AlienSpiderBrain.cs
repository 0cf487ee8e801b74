/*
 * Ticks the spider's parts in a fixed order. Surface, jump and rotation tick once per frame, while
 * movement runs on the physics step and stick runs only while the surface reports it is attached.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class AlienSpiderBrain : MonoBehaviour
{
    public AlienSpiderInput input;
    public AlienSpiderSurface surface;
    public AlienSpiderMovement movement;
    public AlienSpiderRotation rotation;
    public AlienSpiderJump jump;
    public AlienSpiderStick stick;

    void Update()
    {
        surface.Tick(Time.deltaTime);
        jump.Tick();
        rotation.Tick(Time.deltaTime);
    }

    void FixedUpdate()
    {
        movement.Tick();
        if (surface.IsAttached)
            stick.Tick();
    }
}
