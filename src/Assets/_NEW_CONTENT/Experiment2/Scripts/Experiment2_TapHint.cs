/*
 * Shows the battery hint on tap while the bulb has no battery, then ignores taps for two seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Experiment2_TapHint : MonoBehaviour, IPointerClickHandler
{
    public ExperimentHint experimentHint;
    public Experiment2_LightBulb lightBulb;

    private bool allowTap = true;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (allowTap && !lightBulb.isBatteryAttached)
        {
            allowTap = false;

            experimentHint.ShowHint();

            // Two seconds outlasts the hint's show-and-hide tweens, which end at 1.95 seconds.
            DOVirtual.DelayedCall(2.0f, () =>
            {
                RestoreTap();
            });
        }
    }

    private void RestoreTap()
    {
        allowTap = true;
    }
}
