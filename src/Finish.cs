/*
 * When the Player-tagged object touches this, asks the player's AudioManager for the finish sound,
 * then loads the scene named by sceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Finish : MonoBehaviour
{
    public string sceneName;

    private AudioManager audioManager;

    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        audioManager = player.GetComponent<AudioManager>();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Play the finish sound
            audioManager.PlayFinishSound();
            // Load the scene.
            SceneManager.LoadScene(sceneName);
        }
    }
}
