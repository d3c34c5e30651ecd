using UnityEngine;

/// <summary>
/// Records the player's transform on contact. It stores the live transform, not a copy, so it
/// follows the player after this point.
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
            lastCheckpoint = collision.transform;
            Debug.Log("Checkpoint reached! Position saved.");
            Debug.Log(lastCheckpoint.position);
            Debug.Log(lastCheckpoint.rotation);
        }
    }
}
