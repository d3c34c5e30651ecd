using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays an intro animation on this camera, named after the active scene, and hands control to the
/// player camera when it ends or is skipped.
/// </summary>
public class CameraSwitcher : MonoBehaviour
{
    public Camera playerCamera;
    private Camera cutsceneCamera;
    private PlayerMovement playerMovementScript;
    private Animator animator;
    private Vector3 initialCameraPosition;
    private Quaternion initialCameraRotation;

    private void Start()
    {
        // Get the player object
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // The player must carry PlayerMovement; movement stays locked until SwitchCameras runs.
        playerMovementScript = player.GetComponent<PlayerMovement>();

        // Disable player movement script
        playerMovementScript.canMove = false;

        // Get the cutscene camera component
        cutsceneCamera = gameObject.GetComponent<Camera>();

        // Disable player camera, enable cutscene camera
        cutsceneCamera.enabled = true;
        playerCamera.enabled = false;

        // Get the Animator component
        animator = gameObject.GetComponent<Animator>();

        // Store the initial camera position and rotation
        initialCameraPosition = cutsceneCamera.transform.position;
        // Saved so that a skip can snap the camera back to its start pose.
        initialCameraRotation = cutsceneCamera.transform.rotation;

        // Get the current scene name
        string currentSceneName = SceneManager.GetActiveScene().name;

        // Play the animation based on the scene name
        PlaySceneAnimation(currentSceneName);

        // Start the camera switch delay coroutine
        StartCoroutine(SwitchCameras(GetAnimationClipLength(currentSceneName)));
    }

    /// <summary>
    /// Pressing Space again while the cutscene runs queues another skip, so the switch can run more
    /// than once.
    /// </summary>
    private void Update()
    {
        // Check if the player pressed spacebar in update
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Delays the skip by half a second after the key press.
            Invoke("SkipCutscene", 0.5f);
        }
    }

    private void SkipCutscene()
    {
        // Stop the animation
        animator.enabled = false;

        // Reset the camera position and rotation to their initial values
        cutsceneCamera.transform.position = initialCameraPosition;
        cutsceneCamera.transform.rotation = initialCameraRotation;

        // Invoke the switching of cameras immediately, in place of the one at the clip's end
        StopAllCoroutines();
        StartCoroutine(SwitchCameras(0));
    }

    private void PlaySceneAnimation(string sceneName)
    {
        // Play the animation on the Animator component
        animator.PlayInFixedTime(sceneName);
    }

    /// <summary>
    /// Returns 0 when no clip matches the scene name, which makes the switch happen on the next
    /// frame.
    /// </summary>
    private float GetAnimationClipLength(string clipName)
    {
        foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
        {
            if (clip.name == clipName)
            {
                return clip.length;
            }
        }

        return 0f;
    }

    /// <summary>
    /// Re-enables movement and swaps cameras after `duration` seconds, then turns this switcher
    /// off; a duration of 0 still waits one frame.
    /// </summary>
    private IEnumerator SwitchCameras(float duration)
    {
        yield return new WaitForSeconds(duration);

        // Print the animation duration
        Debug.LogFormat("Animation finished in {0} seconds", duration);

        // Enable player movement script
        playerMovementScript.canMove = true;

        // Switch cameras
        cutsceneCamera.enabled = false;
        playerCamera.enabled = true;

        // The cutscene is over, so Space no longer skips it
        enabled = false;
    }
}
