/*
 * Tilts and lifts the view of the Interactable on the same object when watering starts, and
 * returns it to zero rotation and position when it ends. Each call first kills both running
 * tweens, so a new transition never competes with the old one. Both the rotation and the move take
 * 0.2 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class WateringCan : MonoBehaviour
{
    Interactable interactable;
    Tweener wateringTweener;
    Tweener wateringPositionTweener;

    /// <summary>
    /// A 45 degree turn about z and a lift of one unit, both local to the view's parent.
    /// </summary>
    Vector3 wateringCanRotation = new Vector3(0, 0, 45);
    Vector3 wateringPosition = new Vector3(0, 1, 0);

    void Start()
    {
        interactable = GetComponent<Interactable>();
    }

    private void CancelTweeners()
    {
        if (wateringTweener != null)
        {
            wateringTweener.Kill();
            wateringTweener = null;
        }

        if (wateringPositionTweener != null)
        {
            wateringPositionTweener.Kill();
            wateringPositionTweener = null;
        }
    }

    public void ShowWateringTransition()
    {
        CancelTweeners();

        wateringTweener = interactable.view.transform.DOLocalRotate(wateringCanRotation, 0.2f);
        wateringPositionTweener = interactable.view.transform.DOLocalMove(wateringPosition, 0.2f);
    }

    public void EndWateringTransition()
    {
        CancelTweeners();

        wateringTweener = interactable.view.transform.DOLocalRotate(Vector3.zero, 0.2f);
        wateringPositionTweener = interactable.view.transform.DOLocalMove(Vector3.zero, 0.2f);
    }
}
