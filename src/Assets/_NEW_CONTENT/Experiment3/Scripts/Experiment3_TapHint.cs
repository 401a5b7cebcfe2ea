/*
 * Shows the battery hint on tap while the windmill has no battery, then ignores taps for two
 * seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Experiment3_TapHint : MonoBehaviour, IPointerClickHandler
{
    public ExperimentHint experimentHint;
    public Experiment3_Windmill windmill;

    private bool allowTap = true;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (allowTap && !windmill.isBatteryAttached)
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
