/*
 * Moves the object along its local Z axis for distance units, waits delay seconds, then reverses.
 * Update switches between a moving phase and a countdown phase, chosen by delayTimer.
 */
using UnityEngine;

public class BackAndForth : MonoBehaviour
{
    public float speed = 5f;
    public float distance = 10f;
    public float delay = 1f;

    private float currentDistance;
    private float delayTimer;
    private bool isMovingRight;

    private void Start()
    {
        currentDistance = 0f;
        delayTimer = 0f;
        isMovingRight = false;
    }

    private void Update()
    {
        if (delayTimer <= 0f)
        {
            transform.Translate(speed * Time.deltaTime * GetMovementDirection());

            // Distance is counted from speed rather than position, so with speed 5 and distance 10
            // it turns after about 2 seconds.
            currentDistance += Mathf.Abs(speed * Time.deltaTime);

            if (currentDistance >= distance)
            {
                isMovingRight = !isMovingRight;
                delayTimer = delay;
                currentDistance = 0f;
            }
        }
        else
        {
            delayTimer -= Time.deltaTime;

            if (delayTimer <= 0f)
            {
                delayTimer = 0f;
            }
        }
    }

    private Vector3 GetMovementDirection()
    {
        // isMovingRight starts false, so the first leg goes backward.
        return isMovingRight ? Vector3.forward : Vector3.back;
    }
}
