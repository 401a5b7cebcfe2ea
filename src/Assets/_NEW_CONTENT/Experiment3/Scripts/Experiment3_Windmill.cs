/*
 * Drives the windmill from battery storage events. While a battery is stored, the helix spins and
 * a looping clip plays. Releasing the battery or disabling the object stops the sound, and
 * re-enabling with a battery still stored starts a new looping clip.
 */
using UnityEngine;
using ZenraNia;

public class Experiment3_Windmill : MonoBehaviour, IStorageEvent
{
    public Transform windmillHelix;
    public AudioClip windmillClip;

    public bool isBatteryAttached { get; private set; }

    private AudioSource windmillSource;

    void IStorageEvent.OnReleasedInteractable(Interactable interactable)
    {
        isBatteryAttached = false;

        if (windmillSource != null)
        {
            windmillSource.loop = false;
            windmillSource.Stop();
        }
    }

    void IStorageEvent.OnStoredInteractable(Interactable interactable, bool isStart)
    {
        isBatteryAttached = true;

        windmillSource = GameManager.instance.soundKit.PlayClip(windmillClip);
        windmillSource.loop = true;
    }

    private void Update()
    {
        if (isBatteryAttached)
        {
            // Turns 2 degrees about local z each frame, so spin speed follows the frame rate.
            windmillHelix.Rotate(new Vector3(0f, 0f, 2f));
        }
    }

    private void OnEnable()
    {
        if (isBatteryAttached)
        {
            windmillSource = GameManager.instance.soundKit.PlayClip(windmillClip);
            windmillSource.loop = true;
        }
    }

    /// <summary>
    /// isBatteryAttached is left as is, so OnEnable can resume the sound later.
    /// </summary>
    private void OnDisable()
    {
        if (windmillSource != null)
        {
            windmillSource.loop = false;
            windmillSource.Stop();
        }
    }
}
