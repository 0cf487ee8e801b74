/*
 * Turns input-action callbacks into a move vector and latched jump and attack flags, each gated by
 * GameInputLock. Alt-attack aiming and dash requests go straight to the linked shoot and dash
 * components.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class AlienSpiderInput : MonoBehaviour
{
    public AlienSpiderDash dash;
    public AlienSpiderShoot shot;
    public Vector2 Move { get; private set; }
    public bool JumpPressed { get; private set; }
    public bool Attack { get; private set; }
    public bool AltAttackPressed { get; private set; }

    public void OnMove(InputAction.CallbackContext context)
    {
        if (GameInputLock.MovementLocked)
        {
            // A locked move event zeroes Move, so the last held direction does not persist.
            Move = Vector2.zero;
            return;
        }
        Move = context.ReadValue<Vector2>();
    }

    public void OnJump(InputAction.CallbackContext context)
    {
        if (GameInputLock.JumpLocked) return;
        if (context.started)
            JumpPressed = true;
    }

    public void OnAttack(InputAction.CallbackContext context)
    {
        if (GameInputLock.AttackLocked) return;
        if (context.started)
            Attack = true;
    }

    public void ConsumeJump() => JumpPressed = false;

    public void OnAltAttack(InputAction.CallbackContext context)
    {
        if (GameInputLock.AttackLocked) return;

        // Aiming starts on press. On release, aiming ends and the alt attack is attempted.
        if (context.started)
            shot.SetAiming(true);

        if (context.canceled)
        {
            shot.SetAiming(false);
            shot.TryAltAttack();
        }
    }

    public void OnDash(InputAction.CallbackContext ctx)
    {
        // Dash reacts only to the performed phase and is not gated by GameInputLock.
        if (!ctx.performed)
            return;

        dash.TryDash();
    }
    public void ConsumeAttack() => Attack = false;
}
