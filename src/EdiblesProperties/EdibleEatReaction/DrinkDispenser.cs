/*
 * Tilts and lifts the interactable's view with DOTween to act out a pour, then settles it back.
 * ShowServingTransition starts four tweens at once: a 0.2 s rotate to servingRotation with a
 * 0.5-unit lift, then, after a 0.4 s delay, a 0.4 s rotate to endServingRotation with a move back
 * to the local origin, so a pour lasts 0.8 s. isDispensing blocks a restart until the final
 * rotation completes or CancelServingTransition runs, which OnTouchWillEnd always calls. Awake
 * must fetch the Interactable before either method runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class DrinkDispenser : TouchEvent
{
    // Public Variables

    public DrinkType dispenserDrinkType;
    public Vector3 servingRotation;
    public Vector3 endServingRotation;


    // Private Variables

    Interactable interactable;
    Tweener initRotationTweener;
    Tweener initMoveTweener;
    Tweener finalRotationTweener;
    Tweener finalMoveTweener;


    // Properties

    public bool isDispensing { get; private set; }
    public override bool OnTouchWillEnd(PointerEventData eventData = null)
    {
        CancelServingTransition();
        return false;
    }


    // Methods

    public void ShowServingTransition ()
    {
        // A second call during a pour returns here, so competing tweens never stack on the same
        // transform.
        if (this.isDispensing)
        {
            return;
        }

        this.isDispensing = true;

        this.initRotationTweener = interactable.view.transform.DOLocalRotate(servingRotation, 0.2f);
        this.initMoveTweener = interactable.view.transform.DOLocalMove(new Vector3(0.0f, 0.5f, 0.0f), 0.2f);

        this.finalRotationTweener = interactable.view.transform.DOLocalRotate(endServingRotation, 0.4f).SetDelay(0.4f).OnComplete(() => { this.isDispensing = false; });
        this.finalMoveTweener = interactable.view.transform.DOLocalMove(Vector3.zero, 0.4f).SetDelay(0.4f);
    }

    public void CancelServingTransition()
    {
        // Each killed tween is nulled, so a repeated cancel skips it instead of killing it again.
        if (initRotationTweener != null)
        {
            initRotationTweener.Kill();
            initRotationTweener = null;
        }

        if (finalRotationTweener != null)
        {
            finalRotationTweener.Kill();
            finalRotationTweener = null;
        }

        if (this.initMoveTweener != null)
        {
            initMoveTweener.Kill();
            initMoveTweener = null;
        }

        if (this.finalMoveTweener != null)
        {
            finalMoveTweener.Kill();
            finalMoveTweener = null;
        }

        this.isDispensing = false;
        interactable.view.transform.localPosition = Vector3.zero;
        // Snaps to the pose the final tweens would have reached, so a cancelled pour still ends at
        // origin with endServingRotation.
        interactable.view.transform.localRotation = Quaternion.Euler(endServingRotation);
    }


    // Private Methods

    private void Awake()
    {
        interactable = GetComponent<Interactable>();
    }
}
