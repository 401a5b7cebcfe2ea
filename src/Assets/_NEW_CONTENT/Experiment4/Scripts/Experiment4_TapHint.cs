/*
 * A tap shows the battery hint while the shuttle has no battery and then ignores taps for two
 * seconds. With a battery stored, a tap asks for a launch instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Experiment4_TapHint : MonoBehaviour, IPointerClickHandler
{
    public ExperimentHint experimentHint;
    public Experiment4_SpaceShuttle spaceShuttle;

    private bool allowTap = true;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (allowTap && !spaceShuttle.isBatteryAttached)
        {
            allowTap = false;

            experimentHint.ShowHint();

            DOVirtual.DelayedCall(2.0f, () =>
            {
                RestoreTap();
            });
        }
        else if (allowTap && spaceShuttle.isBatteryAttached)
        {
            // LaunchShuttle drops this request while an earlier launch is still running.
            spaceShuttle.LaunchShuttle();
        }
    }

    private void RestoreTap()
    {
        allowTap = true;
    }
}
