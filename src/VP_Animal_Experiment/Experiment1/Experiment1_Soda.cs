using UnityEngine;
using ZenraNia;
using DG.Tweening;

public class Experiment1_Soda : MonoBehaviour
{
    Interactable interactable;
    Tweener wateringTweener;
    Tweener wateringPositionTweener;

    Vector3 wateringCanRotation = new Vector3(0, 0, 45);
    Vector3 wateringPosition = new Vector3(0, 1, 0);

    // Start is called before the first frame update
    void Start()
    {
        interactable = GetComponent<Interactable>();
    }

    public void OnDragOverVolcano()
    {
        ShowServingTransition();
        DOVirtual.DelayedCall(0.5f, () => {

            EndServingTransition();
        });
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

    private void ShowServingTransition()
    {
        CancelTweeners();

        wateringTweener = interactable.view.transform.DOLocalRotate(wateringCanRotation, 0.2f);
        wateringPositionTweener = interactable.view.transform.DOLocalMove(wateringPosition, 0.2f);
    }

    private void EndServingTransition()
    {
        CancelTweeners();

        wateringTweener = interactable.view.transform.DOLocalRotate(Vector3.zero, 0.2f);
        wateringPositionTweener = interactable.view.transform.DOLocalMove(Vector3.zero, 0.2f);
    }
}
