/*
 * Drives a gear engine that runs only while both a battery and a gear are stored. Store events
 * update two flags. While both flags are set, Update turns the two gears in opposite directions
 * and a looping clip plays. canShowHint limits hints for the missing part to one every two
 * seconds.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class Experiment6_GearEngine : MonoBehaviour
{
    public Transform engineGear;
    public Transform emptyGear;
    public AudioClip experimentAudioClip;

    [Space(12)]
    [Header("Experiment Hints")]

    public ExperimentHint batteryHint;
    public ExperimentHint gearHint;

    private AudioSource experimentSource;

    private bool isBatteryAttached = false;
    private bool isGearAttached = false;
    private bool canShowHint = false;

    public void OnExperimentStoringEvent(StorableType storableType, bool isStored)
    {
        if (storableType == StorableType.LaboratoryBattery)
        {
            isBatteryAttached = isStored;
        }
        else if (storableType == StorableType.LaboratoryGear)
        {
            isGearAttached = isStored;
        }

        // Only storing a part triggers a hint; removing a part does not.
        if (isStored == true)
        {
            ShowHint();
        }

        if (isGearAttached == true && isBatteryAttached == true)
        {
            // Keeps the returned AudioSource so it can be stopped when a part is removed or the
            // object is disabled.
            experimentSource = GameManager.instance.soundKit.PlayClip(experimentAudioClip);
            experimentSource.loop = true;
        }
        else
        {
            if (experimentSource != null)
            {
                experimentSource.loop = false;
                experimentSource.Stop();
            }
        }
    }

    public void ShowHint()
    {
        if (canShowHint == false)
            return;

        canShowHint = false;

        // With both parts attached no hint is shown, but the two-second cooldown still starts.
        if (isBatteryAttached == true && isGearAttached == false)
        {
            gearHint.ShowHint();
        }

        if (isBatteryAttached == false && isGearAttached == true)
        {
            batteryHint.ShowHint();
        }

        // When nothing is attached, the battery is hinted first.
        if (isBatteryAttached == false && isGearAttached == false)
        {
            batteryHint.ShowHint();
        }

        DOVirtual.DelayedCall(2.0f, () =>
        {
            OnHintCoolDown();
        });
    }

    private void OnHintCoolDown()
    {
        canShowHint = true;
    }

    private void OnEnable()
    {
        if (isBatteryAttached && isGearAttached)
        {
            experimentSource = GameManager.instance.soundKit.PlayClip(experimentAudioClip);
            experimentSource.loop = true;
        }
    }

    private void OnDisable()
    {
        if (experimentSource != null)
        {
            experimentSource.loop = false;
            experimentSource.Stop();
        }
    }

    private void Update()
    {
        if (isBatteryAttached && isGearAttached)
        {
            // Rotation is in degrees per frame about the local z axis. The engine gear turns 2 for
            // every 1.25 of the empty gear, in the opposite direction.
            engineGear.Rotate(new Vector3(0, 0, 2f));
            emptyGear.Rotate(new Vector3(0, 0, -1.25f));
        }
    }

    private void Start()
    {
        // Hints stay blocked until Start runs.
        canShowHint = true;
    }
}
