/*
 * Builds one action map of five on-foot actions, each bound at construction: Movement from a
 * W/S/A/D composite, and the rest from a single mouse or key binding. The OnFoot property returns
 * a new view struct on each access that holds only the wrapper reference, so every copy reads and
 * toggles the same shared actions. The map must be enabled through OnFoot.Enable before its
 * actions report values or fire performed.
 */
using UnityEngine.InputSystem;

/// <summary>
/// Input actions wrapper in the style the Input System generates: one "OnFoot" map with Movement
/// (W/A/S/D), Look (mouse delta), Jump (Space), Crouch (C) and Sprint (Left Shift).
/// </summary>
public class PlayerInput
{
    private readonly InputActionMap m_OnFoot;
    private readonly InputAction m_OnFoot_Movement;
    private readonly InputAction m_OnFoot_Look;
    private readonly InputAction m_OnFoot_Jump;
    private readonly InputAction m_OnFoot_Crouch;
    private readonly InputAction m_OnFoot_Sprint;

    public PlayerInput()
    {
        m_OnFoot = new InputActionMap("OnFoot");
        m_OnFoot_Movement = m_OnFoot.AddAction("Movement", InputActionType.Value);
        // Movement has no direct binding; its Vector2 comes only from these four parts.
        m_OnFoot_Movement.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w")
            .With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a")
            .With("Right", "<Keyboard>/d");
        m_OnFoot_Look = m_OnFoot.AddAction("Look", InputActionType.Value, "<Mouse>/delta");
        m_OnFoot_Jump = m_OnFoot.AddAction("Jump", InputActionType.Button, "<Keyboard>/space");
        m_OnFoot_Crouch = m_OnFoot.AddAction("Crouch", InputActionType.Button, "<Keyboard>/c");
        m_OnFoot_Sprint = m_OnFoot.AddAction("Sprint", InputActionType.Button, "<Keyboard>/leftShift");
    }

    public OnFootActions OnFoot => new OnFootActions(this);

    public struct OnFootActions
    {
        private readonly PlayerInput m_Wrapper;

        public OnFootActions(PlayerInput wrapper)
        {
            m_Wrapper = wrapper;
        }

        public InputAction Movement => m_Wrapper.m_OnFoot_Movement;
        public InputAction Look => m_Wrapper.m_OnFoot_Look;
        public InputAction Jump => m_Wrapper.m_OnFoot_Jump;
        public InputAction Crouch => m_Wrapper.m_OnFoot_Crouch;
        public InputAction Sprint => m_Wrapper.m_OnFoot_Sprint;

        /// <summary>
        /// This enables all five actions together; there is no per-action switch here.
        /// </summary>
        public void Enable()
        {
            m_Wrapper.m_OnFoot.Enable();
        }

        public void Disable()
        {
            m_Wrapper.m_OnFoot.Disable();
        }
    }
}
