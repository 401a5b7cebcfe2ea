/*
 * Toggles a faucet when it is clicked. The handle rotates, the water particles start or stop, a
 * looping running water sound plays or stops, and turning the water on shows the puddle. After
 * each click, further clicks are ignored for one second. Disabling the object silences the water,
 * and re-enabling it restores the water from the stored isRunningWater flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class RestroomTap : MonoBehaviour, IPointerClickHandler
{
    public Transform faucetView;
    public ParticleSystem waterParticles;
    public RestroomPuddle puddle;

    [Space(12), Header("Faucet AudioClips")]
    public AudioClip faucetClip;
    public AudioClip runningWaterClip;
    AudioSource runningWaterSource;

    bool isRunningWater = false;
    bool isGameStarted = false;
    bool isFaucetReady = true;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if(isFaucetReady)
        {
            // Cleared here and set again by the 1s DOVirtual call, so rapid clicks are dropped.
            isFaucetReady = false;

            isRunningWater = !isRunningWater;

            SetFaucetParticlesAndSound();

            if (isRunningWater) {
                faucetView.DOLocalRotate(new Vector3(0, 0, -70), 0.3f);
                puddle.ShowPuddle();
            }
            else
                faucetView.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);

            DOVirtual.DelayedCall(1f, () =>
            {
                SetFaucetReady();
            });
        }
    }

    /// <summary>
    /// From OnEnable, isOnEnable suppresses the handle click sound. Before Start has run,
    /// isGameStarted suppresses it as well.
    /// </summary>
    void SetFaucetParticlesAndSound(bool isOnEnable = false)
    {
        if (isRunningWater)
        {
            waterParticles.Play();
            // The looping source is kept so that later turn-offs and OnDisable can stop it.
            runningWaterSource = GameManager.instance.soundKit.PlayClip(runningWaterClip);
            runningWaterSource.loop = true;
        }
        else
        {
            waterParticles.Stop();
            if (runningWaterSource!=null)
            {
                runningWaterSource.loop = false;
                runningWaterSource.Stop();
            }
        }

        if(isGameStarted && !isOnEnable)
        {
            GameManager.instance.soundKit.PlayClip(faucetClip);
        }
    }

    void OnEnable()
    {
        SetFaucetParticlesAndSound(true);
    }

    void OnDisable()
    {
        // isRunningWater is left unchanged, so OnEnable resumes the water if it was running.
        waterParticles.Stop();
        if (runningWaterSource != null)
        {
            runningWaterSource.loop = false;
            runningWaterSource.Stop();
        }
    }

    void SetFaucetReady()
    {
        isFaucetReady = true;
    }
    
    void Start()
    {
        isGameStarted = true;
    }
}
