/*
 * Gives a Player-tagged object that hits this a bounceForce impulse along the direction from the
 * player toward this object's position.
 */
using UnityEngine;

public class BouncingBall : MonoBehaviour
{
    public float bounceForce = 10f;
    private Rigidbody rb;

    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Vector3 bounceDirection = (transform.position - collision.transform.position).normalized;
            collision.gameObject.GetComponent<Rigidbody>().AddForce(bounceDirection * bounceForce, ForceMode.Impulse);
        }
    }
}
