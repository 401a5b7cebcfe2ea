/*
 * While a touch lasts, moves the target endlessly between two local positions with a looping
 * tween, optionally playing a clip at the end of each leg. When the touch is about to end, the
 * tween is killed and the target goes back to local zero, not to startPosition.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveOnTouchEvents : TouchEvent
{
    public Transform target;
    public Vector3 startPosition;
    public Vector3 endPosition;

    public float duration = 0.4f;
    public Ease easeFunction = Ease.InOutExpo;
    public LoopType loopType = LoopType.Yoyo;

    [Space(12)]
    [Header("Optional AudioClip On Step")]
    public AudioClip stepAudioClip;

    Tween movementTween;

    public override bool OnTouchStarted(PointerEventData eventData = null)
    {
        // Killing any earlier tween stops two loops from driving the target at once when touches
        // repeat.
        if (movementTween != null)
        {
            movementTween.Kill();
        }

        target.localPosition = startPosition;

        movementTween = target.DOLocalMove(endPosition, duration).
                        SetEase(easeFunction).SetLoops(-1, loopType).
                        OnStepComplete(PlayStepAudioClip);

        return false;
    }

    public override bool OnTouchWillEnd(PointerEventData eventData = null)
    {
        if (movementTween != null)
        {
            movementTween.Kill();
        }

        target.localPosition = Vector3.zero;

        return false;
    }

    void PlayStepAudioClip()
    {
        if (stepAudioClip != null)
        {
            GameManager.instance.soundKit.PlayClip(stepAudioClip);
        }
    }
}
