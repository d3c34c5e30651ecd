using UnityEngine;

/// <summary>
/// Lives at most `life` seconds and is destroyed on any collision.
/// </summary>
public class PlayerBullet : MonoBehaviour
{
    public float life = 3f;
    public int damage = 25; // Adjust the damage value as needed

    private void Awake()
    {
        Destroy(gameObject, life);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Is it an enemy?
        if (collision.gameObject.CompareTag("Enemy"))
        {
            // Destroy the projectile when it hits another object
            Debug.Log("Projectile hit the enemy!");
            EnemyPlayer enemy = collision.gameObject.GetComponent<EnemyPlayer>();
            if (enemy != null)
            {
                // Damage only reaches objects tagged Enemy that also carry EnemyPlayer.
                enemy.TakeDamage(damage);
            }
        }

        //always destroy the bullet on collision
        Destroy(gameObject);
      
    }
}
