/*
 * Snaps this object's position to cameraPosition each frame, leaving rotation unchanged.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour
{
    public Transform cameraPosition;

    void Update()
    {
        transform.position = cameraPosition.position;
    }

}
