/*
 * Keeps this object alive across scene loads until DestroyAudio is called on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DontDestroyAudio : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    public void DestroyAudio()
    {
        Destroy(gameObject);
    }
}
