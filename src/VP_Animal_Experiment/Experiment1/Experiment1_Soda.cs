/*
 * Tilts and lifts the soda's view when it is poured into the volcano, then puts it back. A pour
 * rotates the view 45 degrees about Z and moves it up one local unit over 0.2 s. After 0.5 s it
 * tweens both back to local zero. Each transition kills the running tweens first, so two tweens
 * never drive the same transform. Start must run before a pour, because it fetches the
 * Interactable.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;

public class Experiment1_Soda : MonoBehaviour
{
    Interactable interactable;
    Tweener servingTweener;
    Tweener servingPositionTweener;

    Vector3 servingRotation = new Vector3(0, 0, 45);
    Vector3 servingPosition = new Vector3(0, 1, 0);

    // Start is called before the first frame update
    void Start()
    {
        interactable = GetComponent<Interactable>();
    }

    /// <summary>
    /// Experiment1_Volcano calls this once the soda has been held over it long enough.
    /// </summary>
    public void OnDragOverVolcano()
    {
        ShowServingTransition();
        // The 0.5 s wait covers the 0.2 s tilt and then a 0.3 s hold at the serving pose before it
        // returns.
        DOVirtual.DelayedCall(0.5f, () => {

            EndServingTransition();
        });
    }

    /// <summary>
    /// Kill stops a tween where it is. Nulling the field makes a later call do nothing for that
    /// tween.
    /// </summary>
    private void CancelTweeners()
    {
        if (servingTweener != null)
        {
            servingTweener.Kill();
            servingTweener = null;
        }

        if (servingPositionTweener != null)
        {
            servingPositionTweener.Kill();
            servingPositionTweener = null;
        }
    }

    private void ShowServingTransition()
    {
        CancelTweeners();

        servingTweener = interactable.view.transform.DOLocalRotate(servingRotation, 0.2f);
        servingPositionTweener = interactable.view.transform.DOLocalMove(servingPosition, 0.2f);
    }

    private void EndServingTransition()
    {
        CancelTweeners();

        // The view returns to its parent's origin and unrotated, not to any pose it had before.
        servingTweener = interactable.view.transform.DOLocalRotate(Vector3.zero, 0.2f);
        servingPositionTweener = interactable.view.transform.DOLocalMove(Vector3.zero, 0.2f);
    }
}
