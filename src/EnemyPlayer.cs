/*
 * Chooses one of three modes each frame from two sphere overlap tests against whatIsPlayer.
 * Outside sightRange it patrols to random ground points, inside sight but outside attack range it
 * chases, and inside both it stops, turns toward the player and fires. Shots are spaced by
 * alreadyAttacked and a delayed ResetAttack, and TakeDamage removes the enemy half a second after
 * health reaches zero.
 */
using UnityEngine;
using UnityEngine.AI;


public class EnemyPlayer : MonoBehaviour
{
    public NavMeshAgent agent;

    public Transform player;

    public Transform bulletSpawnPoint;

    public LayerMask whatIsGround, whatIsPlayer;

    public float health;

    //For random movement
    public Vector3 walkPoint;
    bool walkPointSet;
    public float walkPointRange;

    //For shooting 
    public float timeBetweenAttacks;
    bool alreadyAttacked;
    public GameObject projectile;

    public float sightRange, attackRange;
    public bool playerInSightRange, playerInAttackRange;

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        agent = GetComponent<NavMeshAgent>();
    }


    private void Update()
    {

        playerInSightRange = Physics.CheckSphere(transform.position, sightRange, whatIsPlayer);
        playerInAttackRange = Physics.CheckSphere(transform.position, attackRange, whatIsPlayer);

        if (!playerInSightRange && !playerInAttackRange) Patroling();
        if (playerInSightRange && !playerInAttackRange) ChasePlayer();
        // If the player is inside attackRange but outside sightRange, no branch runs and the agent
        // keeps its last destination.
        if (playerInAttackRange && playerInSightRange) AttackPlayer();
    }

    private void Patroling()
    {
        // A candidate point lies up to walkPointRange away on X and Z and is only accepted when a
        // 2-unit downward ray from it hits whatIsGround, so otherwise patrol tries again next
        // frame.
        if (!walkPointSet) SearchWalkPoint();

        if (walkPointSet)
            agent.SetDestination(walkPoint);

        Vector3 distanceToWalkPoint = transform.position - walkPoint;

        //walpoint reached 
        if (distanceToWalkPoint.magnitude < 1f)
            walkPointSet = false;
    }

    private void SearchWalkPoint()
    {
        float randomZ = Random.Range(-walkPointRange, walkPointRange);
        float randomX = Random.Range(-walkPointRange, walkPointRange);

        walkPoint = new Vector3(transform.position.x + randomX, transform.position.y, transform.position.z + randomZ);

        if (Physics.Raycast(walkPoint, -transform.up, 2f, whatIsGround))
            walkPointSet = true;
    }

    private void ChasePlayer()
    {
        agent.SetDestination(player.position);
    }

    private void AttackPlayer()
    {
        //Make sure enemy doesn't move
        agent.SetDestination(transform.position);

        transform.LookAt(player);

        if (!alreadyAttacked)
        {
            ///Attack code here
            GameObject spawnedBullet = Instantiate(projectile, bulletSpawnPoint.position, Quaternion.identity);
            Rigidbody rb = spawnedBullet.GetComponent<Rigidbody>();

            rb.AddForce(transform.forward * 32f, ForceMode.Impulse);
            rb.AddForce(transform.up * 1f, ForceMode.Impulse);

            if (rb != null)
            {
                Destroy(rb.gameObject, 3);
            }

            alreadyAttacked = true;
            // With timeBetweenAttacks 2, at most one shot leaves every 2 seconds.
            Invoke(nameof(ResetAttack), timeBetweenAttacks);
        }
    }
    private void ResetAttack()
    {
        alreadyAttacked = false;
    }

    public void TakeDamage(int damage)
    {
        health -= damage;

        // With health 50 and damage 25, the second hit reaches 0 and the enemy is removed 0.5 s
        // later.
        if (health <= 0) Invoke(nameof(DestroyEnemy), 0.5f);
    }
    private void DestroyEnemy()
    {
        Destroy(gameObject);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, sightRange);
    }
}
