using UnityEngine;

/// <summary>
/// Records this checkpoint's transform when the player touches it, so its position stays saved.
/// </summary>
public class CheckpointManager : MonoBehaviour
{
    public Transform lastCheckpoint;

    void Start()
    {
        // Null until the first contact, so readers must check it before use.
        lastCheckpoint = null;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            lastCheckpoint = transform;
            Debug.Log("Checkpoint reached! Position saved.");
            Debug.Log(lastCheckpoint.position);
            Debug.Log(lastCheckpoint.rotation);
        }
    }
}
