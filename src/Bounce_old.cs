/*
 * When the Player-tagged object touches this, knocks its Rigidbody along the contact normal and
 * stuns it. HitPlayer zeroes velocity, applies an impulse, records its size and direction, and
 * starts Decrease. Decrease turns off PlayerMovement.canMove and each frame sets a linearly
 * shrinking speed plus a gravity force. At the end it turns movement back on. The player is found
 * by tag in Start, so it must exist by then.
 */
using System.Collections;
using UnityEngine;

public class Bounce_old : MonoBehaviour
{
    public float force = 10f;
    public float stunTime = 0.5f;
    public float gravity = 10f;
    private Vector3 hitDir;
    private bool isStunned;
    private bool wasStunned;
    private float pushForce;
    private Vector3 pushDir;
    private Rigidbody rb;
    private PlayerMovement playerMovement;

    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        playerMovement = player.GetComponent<PlayerMovement>();
        rb = player.GetComponent<Rigidbody>();
    }

    void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint c in collision.contacts)
        {
            //draw the normal at the contact point
            Debug.DrawRay(c.point, c.normal, Color.white);

            if (collision.gameObject.CompareTag("Player"))
            {
                Debug.Log("Hit");
                hitDir = c.normal;
                // force scales the unit normal: with force 10 and stunTime 0.5, speed starts at 10
                // and is 5 at 0.25 s.
                HitPlayer(hitDir * force, stunTime);
                break;
            }
        }
    }

    private void HitPlayer(Vector3 velocityF, float time)
    {
        rb.velocity = Vector3.zero;
        rb.AddForce(velocityF, ForceMode.Impulse);

        pushForce = velocityF.magnitude;
        pushDir = Vector3.Normalize(velocityF);

        StartCoroutine(Decrease(velocityF.magnitude, time));
    }

    private IEnumerator Decrease(float value, float duration)
    {
        //prevent lockout
        if (isStunned)
        {
            // A hit during a stun sets wasStunned, so the earlier coroutine only clears that flag
            // when it ends and leaves movement to the newer one.
            wasStunned = true;
        }
        isStunned = true;
        playerMovement.canMove = false;
        //prevent wind up

        Vector3 initialVelocity = pushDir * pushForce;

        //lissen for changes in the bounce
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            //ease out the force
            float currentForce = Mathf.Lerp(value, 0, t / duration);
            rb.velocity = initialVelocity.normalized * currentForce;

            //simulate gravity
            rb.AddForce(new Vector3(0, -gravity * rb.mass, 0));

            yield return null;
        }

        //allow movement if not stunned
        if (wasStunned)
        {
            wasStunned = false;
        }
        else
        {
            isStunned = false;
            playerMovement.canMove = true;
        }
    }
}
