using System;
using UnityEngine;


/// <summary>
/// Fires a physics bullet from the spawn point toward whatever the screen centre aims at.
/// </summary>
public class Gun : MonoBehaviour
{
    public GameObject bulletPrefab;
    public Camera fpsCamera;
    public Transform bulletSpawnPoint;
    public KeyCode shootKey = KeyCode.Mouse0;
    public float spread;
    public float bulletSpeed;
    private AudioManager audioManager;

    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        audioManager = player.GetComponent<AudioManager>();
    }

    void Update()
    {
        if (Input.GetKeyDown(shootKey))
        {
            Shoot();
        }
    }

    void Shoot()
    {
        // Calculate the direction of the bullet
        Ray ray = fpsCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;
        Vector3 targetPoint;

        // With no range limit, the ray can hit the player's own colliders or the gun itself if
        // they block the view.
        if (Physics.Raycast(ray, out hit))
        {
            targetPoint = hit.point;
        }
        else
        {
            // With nothing hit, the bullet aims at a point 75 units along the view ray.
            targetPoint = ray.GetPoint(75);
        }

        Vector3 direction = targetPoint - bulletSpawnPoint.position;

        // Add spread to the direction
        float spreadX = UnityEngine.Random.Range(-spread, spread);
        float spreadY = UnityEngine.Random.Range(-spread, spread);
        // Spread is added in world x/y on the un-normalised direction, so the same spread tilts a
        // near target's aim more than a far one's and never changes world z.
        Vector3 spreadDirection = direction + new Vector3(spreadX, spreadY, 0);

        // Play shooting sound effect
        audioManager.PlayShootSound();

        // Instantiate a new bullet
        GameObject bullet = Instantiate(bulletPrefab, bulletSpawnPoint.position, Quaternion.identity);

        // Set the bullet's forward direction to match the spread direction, so it can deal damage correctly
        bullet.transform.forward = spreadDirection.normalized;

        // Apply force to the bullet
        Rigidbody bulletRigidbody = bullet.GetComponent<Rigidbody>();
        // Impulse on a unit vector gives a speed of bulletSpeed divided by the bullet's mass.
        bulletRigidbody.AddForce(spreadDirection.normalized * bulletSpeed, ForceMode.Impulse);
        
    }
}
