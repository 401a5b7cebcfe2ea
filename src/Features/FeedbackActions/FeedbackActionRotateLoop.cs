/*
 * On tap, rotates target locally toward finalRotation after delay, yoyoing back and forth loops
 * times with the chosen ease; each tap starts a new tween without stopping earlier ones.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionRotateLoop : MonoBehaviour, IFeedbackAction
{
    public Transform target;
    public Vector3 finalRotation;
    public float delay;
    public float duration;
    public int loops;
    public Ease easeFunction;

    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
        target.DOLocalRotate(finalRotation, duration).SetDelay(delay).SetLoops(loops, LoopType.Yoyo).SetEase(easeFunction);
    }
}
