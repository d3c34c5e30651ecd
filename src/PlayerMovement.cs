/*
 * Each Update reads the legacy Horizontal and Vertical axes and, while canMove is set and either
 * axis is non-zero, moves the player along the shared orientation transform at sprint or walk
 * speed. Walking time builds up in stepTimer. Each time it reaches stepInterval, the
 * FootstepSwapper is asked to check the ground and then a random clip from the current list plays.
 * Start caches components of this same object, so they must be present before the first frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks the player along `orientation` with the legacy axes, faster while Left Shift is held, and
/// plays the footsteps of the surface underfoot every `stepInterval` of walking.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public bool canMove = true;
    public float health = 100f;
    public float moveSpeed = 5f;
    public float sprintSpeed = 8f;
    public float stepInterval = 0.5f;
    public Transform orientation;

    private List<AudioClip> footstepSounds = new List<AudioClip>();
    private List<AudioClip> sprintingSounds = new List<AudioClip>();
    private float stepTimer;
    private AudioSource audioSource;
    private FootstepSwapper footstepSwapper;
    private AudioManager audioManager;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        footstepSwapper = GetComponent<FootstepSwapper>();
        audioManager = GetComponent<AudioManager>();
    }

    void Update()
    {
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");

        if (!canMove || (horizontal == 0 && vertical == 0))
        {
            return;
        }

        bool sprinting = Input.GetKey(KeyCode.LeftShift);
        Vector3 moveDirection = orientation.forward * vertical + orientation.right * horizontal;
        // The direction is normalized, so W and D together (length 1.41) move no faster than one
        // key alone: 5 units/s × 0.02 s = 0.1 units per frame.
        transform.position += moveDirection.normalized * (sprinting ? sprintSpeed : moveSpeed) * Time.deltaTime;

        // Counts walking time only, so standing still never plays a step.
        stepTimer += Time.deltaTime;
        if (stepTimer >= stepInterval)
        {
            // The timer resets to zero instead of subtracting the interval, so any overshoot is
            // dropped.
            stepTimer = 0f;
            if (sprinting)
            {
                // The swapper is called before a list is picked, so any swap it makes through
                // SwapFootsteps or SwapSprintingSounds already applies to this step.
                footstepSwapper.CheckSprintingLayers();
            }
            else
            {
                footstepSwapper.CheckFootstepLayers();
            }

            List<AudioClip> sounds = sprinting ? sprintingSounds : footstepSounds;
            if (sounds.Count > 0)
            {
                // The int overload of Random.Range excludes its upper bound, so the index runs
                // from 0 to Count − 1.
                audioSource.PlayOneShot(sounds[Random.Range(0, sounds.Count)]);
            }
        }
    }

    public void SwapFootsteps(FootstepCollection collection)
    {
        // This keeps the collection's own list rather than a copy, so later changes to that list
        // show up here.
        footstepSounds = collection.footstepSounds;
    }

    public void SwapSprintingSounds(FootstepCollection collection)
    {
        sprintingSounds = collection.sprintingSounds;
    }

    public void TakeDamage(int damage)
    {
        health -= damage;
        audioManager.PlayHitSound();
    }
}
