using UnityEngine;

/// <summary>
/// Pushes the player away along the contact normal of the first contact point.
/// </summary>
public class Bounce : MonoBehaviour
{
    private Vector3 hitDir;
    public float force = 10f;

    void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint c in collision.contacts)
        {
            //draw the normal at the contact point
            Debug.DrawRay(c.point, c.normal, Color.white);

            // Check if the collider belongs to the player.
            if (collision.gameObject.CompareTag("Player"))
            {
                // The normal points from the player toward this object, hence the negation when
                // applying force.
                hitDir = c.normal;

                // Get the Rigidbody component of the player.
                Rigidbody playerRigidbody = collision.gameObject.GetComponent<Rigidbody>();

                // Get the AudioManager component of the player.
                AudioManager playerAudioManager = collision.gameObject.GetComponent<AudioManager>();

                // Apply force to the player.
                playerRigidbody.AddForce(-hitDir * force, ForceMode.Impulse);

                // Play the bounce sound.
                playerAudioManager.PlayBounceSound();

                // Only the first contact applies force; without the break, several contacts would
                // stack impulses.
                break;
            }
        }
    }
}
