/*
 * Shows a beaker's content and steam. SetContent picks one child of contentGroup and a steam start
 * color, and the steam plays only while the beaker sits in a LaboratoryBeaker storage.
 */
using UnityEngine;
using ZenraNia;

public class LabBeakerStorableEvents : MonoBehaviour, IStorableEvent
{
    public ParticleSystem steamParticles;
    public Transform contentGroup;

    private Color[] steamColors = new Color[] {
        new Color(0.78f, 0.35f, 1.0f),
        new Color(0.65f, 1.0f, 0.24f),
        new Color(1.0f, 0.33f, 0.74f),
        new Color(0.12f, 0.88f, 1.0f)
    };

    public void SetContent(int contentNum)
    {
        ParticleSystem.MainModule steamMainModule = steamParticles.main;

        // Content numbers 0, 3 and 1 map to colors 1, 2 and 3, and any other number uses 0. For
        // example, content 3 gives color 2, which makes child 3 active and uses steamColors[2].
        int colorNum = 0;

        if (contentNum == 0)
            colorNum = 1;

        if (contentNum == 3)
            colorNum = 2;

        if (contentNum == 1)
            colorNum = 3;

        for (int n = 0; n < contentGroup.childCount; n++)
        {
            contentGroup.GetChild(n).gameObject.SetActive(n == (colorNum + 1));
        }

        steamMainModule.startColor = steamColors[colorNum];
    }

    void IStorableEvent.OnReleased(ReceiverStorage storage)
    {
        if (storage.storageType == StorableType.LaboratoryBeaker)
        {
            steamParticles.Stop();
        }
    }

    void IStorableEvent.OnStored(ReceiverStorage storage)
    {
        if (storage.storageType == StorableType.LaboratoryBeaker)
        {
            steamParticles.Play();
        }
    }

    private void Start()
    {
        // Starts at 1, so child 0 keeps its scene state. SetContent never activates child 0.
        for (int n = 1; n < contentGroup.childCount; n++)
        {
            contentGroup.GetChild(n).gameObject.SetActive(false);
        }
    }
}
