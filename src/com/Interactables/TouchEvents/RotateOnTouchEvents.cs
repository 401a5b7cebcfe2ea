/*
 * While a touch lasts, turns the target endlessly between two local rotations with a looping
 * tween, optionally playing a clip at the end of each leg. When the touch is about to end, the
 * tween is killed and the target goes back to the identity rotation, not to startRotation.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class RotateOnTouchEvents : TouchEvent
{
    public Transform target;
    public Vector3 startRotation;
    public Vector3 endRotation;

    public float duration = 0.4f;
    public Ease easeFunction = Ease.InOutExpo;
    public LoopType loopType = LoopType.Yoyo;

    [Space(12)]
    [Header("Optional AudioClip On Step")]
    public AudioClip stepAudioClip;

    Tween rotateTween;

    public override bool OnTouchStarted(PointerEventData eventData = null)
    {
        // Killing any earlier tween stops two loops from driving the target at once when touches
        // repeat.
        if (rotateTween != null)
        {
            rotateTween.Kill();
        }

        target.localRotation = Quaternion.Euler(startRotation);

        rotateTween = target.DOLocalRotate(endRotation, duration).
                      SetEase(easeFunction).SetLoops(-1, loopType).
                      OnStepComplete(PlayStepAudioClip);

        return false;
    }

    public override bool OnTouchWillEnd(PointerEventData eventData = null)
    {
        if (rotateTween != null)
        {
            rotateTween.Kill();
        }

        target.localRotation = Quaternion.identity;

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
