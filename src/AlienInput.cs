/*
 * Keeps the latest move vector and latched jump and attack flags, which input-action callbacks
 * write and other components read.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class AlienInput : MonoBehaviour
{
    public Vector2 Move { get; private set; }
    public bool JumpPressed { get; private set; }
    public bool AttackPressed { get; private set; }

    public void OnMove(InputAction.CallbackContext context)
    {
        Move = context.ReadValue<Vector2>();
    }

    public void OnJump(InputAction.CallbackContext context)
    {
        // The flag is set only in the started phase and stays true until ConsumeJump clears it, so
        // a press is held until it is handled.
        if (context.started)
            JumpPressed = true;
    }

    public void OnAttack(InputAction.CallbackContext context)
    {
        if (context.started)
            AttackPressed = true;
    }

    public void ConsumeJump() => JumpPressed = false;
    public void ConsumeAttack() => AttackPressed = false;
}
