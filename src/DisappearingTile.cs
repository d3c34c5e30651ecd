using UnityEngine;

/// <summary>
/// Tile that turns red and fades out while the player stands on it, then deactivates itself.
/// </summary>
public class DisappearingTile : MonoBehaviour
{
    public Color startColor = Color.green;
    public Color endColor = Color.red;
    public float colorTransitionTime = 2.0f;
    public float alphaTransitionTime = 2.0f;

    private Material material;
    private Color currentColor;
    private float colorTimer;
    private float alphaTimer;
    private bool isDisappearing;

    private void Start()
    {
        // Accessing `.material` makes a per-object copy, so fading one tile does not affect the
        // others.
        material = GetComponent<Renderer>().material;
        currentColor = startColor;
        colorTimer = 0f;
        alphaTimer = 0f;
        isDisappearing = false;

        // Set the initial color
        material.color = startColor;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Check if the collider belongs to the player.
        if (collision.gameObject.CompareTag("Player"))
        {
            isDisappearing = true;
        }
    }

    /// <summary>
    /// Stepping off pauses the fade; the timers keep their progress and resume on the next contact.
    /// </summary>
    private void OnCollisionExit(Collision collision)
    {
        // Check if the collider belongs to the player.
        if (collision.gameObject.CompareTag("Player"))
        {
            isDisappearing = false;
        }
    }

    private void Update()
    {
        // Colour and alpha both advance over the same frames, so with both times at 2 s the tile
        // turns red while fading out.
        if (isDisappearing)
        {
            // Color transition logic
            if (colorTimer < colorTransitionTime)
            {
                colorTimer += Time.deltaTime;
                float t = colorTimer / colorTransitionTime;
                currentColor = Color.Lerp(startColor, endColor, t);
                material.color = currentColor;
            }

            // Alpha transition logic
            if (alphaTimer < alphaTransitionTime)
            {
                alphaTimer += Time.deltaTime;
                // Alpha runs from 1 to 0, for example 0.5 at one second when the time is 2 s. The
                // shader must support transparency for this to show.
                float alpha = Mathf.Lerp(1f, 0f, alphaTimer / alphaTransitionTime);
                Color newColor = material.color;
                newColor.a = alpha;
                material.color = newColor;
            }
            else
            {
                // Once deactivated, Update stops running, so only ResetTile can bring the tile
                // back.
                gameObject.SetActive(false); // Deactivate the tile GameObject
            }
        }
    }

    // Reset the tile to its original green color and reactivate it
    public void ResetTile()
    {
        gameObject.SetActive(true); // Activate the tile GameObject
        colorTimer = 0f;
        alphaTimer = 0f;
        isDisappearing = false;
        // Fetched again because the tile may have been reset before Start ran.
        material = GetComponent<Renderer>().material;
        currentColor = startColor;
        material.color = startColor; // Reset to the original green color
    }
}
