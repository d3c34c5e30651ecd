using UnityEngine;

/// <summary>
/// Picks footstep sounds from the SurfaceType of whatever lies up to 3 units below this object.
/// </summary>
public class FootstepSwapper : MonoBehaviour
{
    private PlayerMovement fpc;

    void Start()
    {
        fpc = GetComponent<PlayerMovement>();
    }

    public void CheckFootstepLayers()
    {
        RaycastHit hit;

        // Ray set to just be directly below the player.
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 3f))
        {
            // Surfaces without SurfaceType keep the previously set sounds.
            if (hit.transform.GetComponent<SurfaceType>() != null)
            {
                FootstepCollection footsteps = hit.transform.GetComponent<SurfaceType>().footstepCollection;

                // Use the footstep collection here
                fpc.SwapFootsteps(footsteps);
            }
        }
    }

    public void CheckSprintingLayers()
    {
        RaycastHit hit;

        // Ray set to just be directly below the player.
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 3f))
        {
            if (hit.transform.GetComponent<SurfaceType>() != null)
            {
                FootstepCollection footsteps = hit.transform.GetComponent<SurfaceType>().footstepCollection;

                // Use the footstep collection here
                fpc.SwapSprintingSounds(footsteps);
            }
        }
    }
}
