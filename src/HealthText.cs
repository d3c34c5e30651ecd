/*
 * Writes the player's PlayerMovement health into healthText as "Health: N" each frame. Start
 * checks both references and logs an error if either is absent.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthText : MonoBehaviour
{
    [SerializeField] public Text healthText;

    //the player game object
    public GameObject player;
    private PlayerMovement playerHealth;

    private void Start()
    {
        if (player == null)
        {
            Debug.LogError("Player reference is not set in the HealthUI script!");
            return;
        }

        playerHealth = player.GetComponent<PlayerMovement>();
        if (playerHealth == null)
        {
            Debug.LogError("PlayerHealth script not found on the player GameObject!");
            return;
        }
    }

    private void Update()
    {
        // The int cast drops any fraction, so 37.9 displays as 37.
        UpdateHealthValue((int) playerHealth.health);
    }

    private void UpdateHealthValue(int healthValue)
    {
        if (healthText != null)
        {
            healthText.text = "Health: " + healthValue.ToString();
        }
    }
}
