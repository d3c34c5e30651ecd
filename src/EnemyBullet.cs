using UnityEngine;

/// <summary>
/// Only player hits do anything; a bullet that hits anything else stays until something else
/// destroys it.
/// </summary>
public class EnemyBullet : MonoBehaviour
{
    public int damage = 10; // Adjust the damage value as needed

    private void OnCollisionEnter(Collision collision)
    {
        // Check if the projectile has hit an object
        if (collision.gameObject.CompareTag("Player"))
        {
            // Destroy the projectile when it hits another object
            Debug.Log("Projectile hit the player!");

            // Access the PlayerMovement component on the hit object
            PlayerMovement player = collision.gameObject.GetComponent<PlayerMovement>();
            if (player != null)
            {
                player.TakeDamage(damage);
            }

            // Destroyed even when the player lacks PlayerMovement, so a bullet never damages
            // twice.
            Destroy(gameObject);
        }  
    }
}
