/*
 * Makes a tile fade away while the Player-tagged object touches it. Update runs three stages in
 * order: it blends the color from startColor to endColor, disables the collider, then fades alpha
 * to zero and deactivates the object. Flags stop each stage from running again. When the player
 * leaves, only isDisappearing is cleared and the timers keep their values, so renewed contact
 * resumes the sequence instead of restarting it.
 */
using UnityEngine;

public class DisappearingTile2 : MonoBehaviour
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


    private bool hasColorTransitionFinished;
    private bool hasAlphaTransitionFinished;
    private bool hasColliderDisabled;

    private void Start()
    {
        material = GetComponent<Renderer>().material;
        currentColor = startColor;
        colorTimer = 0f;
        alphaTimer = 0f;
        isDisappearing = false;


        hasColorTransitionFinished = false;
        hasAlphaTransitionFinished = false;
        hasColliderDisabled = false;


        // Set the initial color
        material.color = startColor;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Check if the collider belongs to the player.
        if (collision.gameObject.CompareTag("Player"))
        {
            // Contact only sets the flag, and Update does the work on each frame while it stays
            // set.
            isDisappearing = true;
        }
    }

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
        if (isDisappearing)
        {
            // Color transition logic
            if (!hasColorTransitionFinished && colorTimer < colorTransitionTime)
            {
                colorTimer += Time.deltaTime;
                float t = colorTimer / colorTransitionTime;
                currentColor = Color.Lerp(startColor, endColor, t);
                material.color = currentColor;
            }
            else
            {
                // This runs on the frame after colorTimer passes colorTransitionTime, and the
                // check below disables the collider on that same frame, so with 2 s it happens
                // just after 2 s of contact.
                hasColorTransitionFinished = true;
            }

            

            if (!hasColliderDisabled && hasColorTransitionFinished)
            {
                // Disable collider when color transition is finished
                Collider col = GetComponent<Collider>();
                // Without a Collider the flag never sets, so neither the alpha stage nor
                // deactivation ever starts.
                if (col != null)
                {
                    col.enabled = false;
                    hasColliderDisabled = true;
                }
            }


            // Alpha transition logic
            if (!hasAlphaTransitionFinished && hasColliderDisabled)
            {
                if (alphaTimer < alphaTransitionTime)
                {
                    alphaTimer += Time.deltaTime;
                    float alpha = Mathf.Lerp(1f, 0f, alphaTimer / alphaTransitionTime);
                    // Only alpha changes here, so the tint from the color stage stays.
                    Color newColor = material.color;
                    newColor.a = alpha;
                    material.color = newColor;
                }
                else
                {
                    hasAlphaTransitionFinished = true;
                }
            }

            if (hasAlphaTransitionFinished)
            {
                gameObject.SetActive(false); // Deactivate the tile GameObject
            }
            
        }
    }
}
