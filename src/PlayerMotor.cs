using UnityEngine;

/// <summary>
/// Moves, jumps, crouches and sprints the player for InputManager. Jumping needs ground within half
/// the player's height below its centre.
/// </summary>
public class PlayerMotor : MonoBehaviour
{
    public float speed = 5f;
    public float sprintSpeed = 8f;
    public float jumpForce = 5f;

    private Rigidbody rb;
    private bool crouching;
    private bool sprinting;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void ProcessMove(Vector2 input)
    {
        Vector3 moveDirection = transform.right * input.x + transform.forward * input.y;
        transform.position += moveDirection * (sprinting ? sprintSpeed : speed) * Time.deltaTime;
    }

    public void Jump()
    {
        if (Physics.Raycast(transform.position, Vector3.down, out _, transform.localScale.y / 2 + 0.1f))
        {
            rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        }
    }

    public void Crouch()
    {
        crouching = !crouching;

        // Halves the height while crouching and doubles it back when standing up.
        Vector3 scale = transform.localScale;
        scale.y = crouching ? scale.y / 2 : scale.y * 2;
        transform.localScale = scale;
    }

    public void Sprint()
    {
        sprinting = !sprinting;
    }
}
