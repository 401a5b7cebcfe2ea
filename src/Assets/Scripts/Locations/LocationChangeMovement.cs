/*
 * Animates a target transform when a location change button triggers it: the target snaps to a
 * start position, then tweens to the transition position with the set delay and easing. The local
 * position captured in Awake is restored whenever this component is disabled.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class LocationChangeMovement : MonoBehaviour, ILocationChangeTransition
{
    public Transform target;
    [Space(12)]
    [Header("Target Positions")]
    public Vector3 targetPositionOnStartTransition;
    public Vector3 targetPositionOnTransition;

    private Vector3 targetPositionOnAwake;

    [Space(12)]
    [Header("Transition Properties")]
    public float delay;
    public float duration;
    public Ease easingMethod;

    void ILocationChangeTransition.OnLocationChanged()
    {
        target.localPosition = targetPositionOnStartTransition;

        target.DOLocalMove(targetPositionOnTransition, duration).SetDelay(delay).SetEase(easingMethod);
    }

    private void OnDisable()
    {
        target.localPosition = targetPositionOnAwake;
    }

    void Awake()
    {
        targetPositionOnAwake = target.localPosition;
    }
}
