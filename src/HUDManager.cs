/*
 * Shows the active scene's name in this object's Text, fetched in Awake so Start can fill it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HUDManager : MonoBehaviour
{
    private Text sceneNameText;

    private void Awake()
    {
        sceneNameText = GetComponent<Text>();
    }

    void Start()
    {
        sceneNameText.text = SceneManager.GetActiveScene().name;
    }
}
