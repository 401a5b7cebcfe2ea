/*
 * Plays the shuttle launch sequence when a battery is stored or when LaunchShuttle is called, and
 * ignores further launches until the sequence ends. isSpaceShuttleReady is the gate: Start opens
 * it, a launch closes it, and a delayed call reopens it after five seconds.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class Experiment4_SpaceShuttle : MonoBehaviour, IStorageEvent
{
    public Animator spaceShuttleAnimator;
    public ParticleSystem rocketParticles;
    public AudioClip onShuttlePreparing;
    public AudioClip onShuttleLaunched;

    public bool isBatteryAttached { get; private set; }

    private bool isSpaceShuttleReady;

    /// <summary>
    /// Timeline from a launch: at 0 s the animator trigger, preparing clip and particles start; at
    /// 1 s the launch clip plays; at 2.5 s the particles stop; at 5 s the shuttle is ready again.
    /// </summary>
    public void LaunchShuttle()
    {
        if (isSpaceShuttleReady == true)
        {
            isSpaceShuttleReady = false;

            spaceShuttleAnimator.SetTrigger("LaunchShuttle");

            GameManager.instance.soundKit.PlayClip(onShuttlePreparing);

            rocketParticles.Play();

            DOVirtual.DelayedCall(1.0f, () =>
            {
                PlayLaunchSound();
            });

            DOVirtual.DelayedCall(2.5f, () =>
            {
                StopParticles();
            });

            DOVirtual.DelayedCall(5.0f, () =>
            {
                SetSpaceShuttleReady();
            });
        }
    }

    void IStorageEvent.OnReleasedInteractable(Interactable interactable)
    {
        isBatteryAttached = false;
    }

    void IStorageEvent.OnStoredInteractable(Interactable interactable, bool isStart)
    {
        // Storing a battery launches at once, without waiting for a tap.
        isBatteryAttached = true;

        LaunchShuttle();
    }

    private void PlayLaunchSound()
    {
        GameManager.instance.soundKit.PlayClip(onShuttleLaunched);
    }

    private void StopParticles()
    {
        rocketParticles.Stop();
    }

    private void SetSpaceShuttleReady()
    {
        isSpaceShuttleReady = true;
    }

    private void Start()
    {
        isSpaceShuttleReady = true;
    }
}
