using UnityEngine;

/// <summary>
/// Knocks the player directly away from this object's centre. The player is looked up once at
/// start, so it must exist when this object starts.
/// </summary>
public class BouncePlayer : MonoBehaviour
{
    public float bounceForce = 5.0f;
    private Rigidbody playerRigidbody;
    private AudioManager audioManager;

    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        audioManager = player.GetComponent<AudioManager>();
        playerRigidbody = player.GetComponent<Rigidbody>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        // The impulse goes to the cached player body, not to whichever rigidbody hit us.
        if (collision.gameObject.CompareTag("Player") && playerRigidbody != null)
        {
            // Calculate the direction from the object to the player
            Vector3 bounceDirection = (collision.transform.position - transform.position).normalized;

            // Apply a force to bounce the player
            playerRigidbody.AddForce(bounceDirection * bounceForce, ForceMode.Impulse);

            // Play the bounce sound
            audioManager.PlayBounceSound();
        }
    }
}
