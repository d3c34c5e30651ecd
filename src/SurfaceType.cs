using UnityEngine;

/// <summary>
/// Marks a surface with the footstep sounds that FootstepSwapper hands to the player.
/// </summary>
public class SurfaceType : MonoBehaviour
{
    public FootstepCollection footstepCollection;
}
