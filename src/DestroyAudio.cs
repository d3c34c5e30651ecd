/*
 * On Awake, finds the object named BackgroundMusic and tells its DontDestroyAudio component to
 * destroy it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyAudio : MonoBehaviour
{
    private DontDestroyAudio audioObject;

    private void Awake()
    {
        audioObject = GameObject.Find("BackgroundMusic").GetComponent<DontDestroyAudio>();
        audioObject.DestroyAudio();
    }
}
