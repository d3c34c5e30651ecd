/*
 * Vertical input tilts the camera locally, clamped to ±90 degrees, and horizontal input turns this
 * whole object.
 */
using UnityEngine;

public class PlayerLook : MonoBehaviour
{
    public float xSensitivity = 30f;
    public float ySensitivity = 30f;

    public Camera cam;
    float xRotation = 0f;

    public void ProcessLook(Vector2 input)
    {
        float mouseX = input.x;
        float mouseY = input.y;

        // With sensitivity 30, input 10 over a 0.02 s frame turns 6 degrees.
        xRotation -= (mouseY * Time.deltaTime) * ySensitivity;
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);

        cam.transform.localRotation = Quaternion.Euler(xRotation, 0, 0);
        transform.Rotate(Vector3.up * (mouseX * Time.deltaTime) * xSensitivity);
    }
}
