/*
 * Asset holding one surface's sounds: lists of footstep and sprinting clips plus single jump and
 * landing clips.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Footstep Collection", menuName = "Create New Footstep Collection")]
public class FootstepCollection : ScriptableObject
{
    public List<AudioClip> footstepSounds = new List<AudioClip>();
    public AudioClip jumpSound;
    public AudioClip landSound;
    public List<AudioClip> sprintingSounds = new List<AudioClip>();
}
