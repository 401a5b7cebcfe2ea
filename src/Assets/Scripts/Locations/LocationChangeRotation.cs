/*
 * On each location change, snaps the target to the start-of-transition rotation, then tweens it to
 * the transition rotation after the delay using the chosen ease. Whenever the component is
 * disabled, it restores the local rotation captured in Start.
 */
using UnityEngine;
using DG.Tweening;

public class LocationChangeRotation : MonoBehaviour, ILocationChangeTransition
{
    public Transform target;
    [Space(12)]
    [Header("Target Rotations")]
    public Vector3 targetRotationOnStartTransition;
    public Vector3 targetRotationOnTransition;

    private Vector3 targetRotationOnStart;

    [Space(12)]
    [Header("Transition Properties")]
    public float delay;
    public float duration;
    public Ease easingMethod;

    void ILocationChangeTransition.OnLocationChanged()
    {
        target.localRotation = Quaternion.Euler(targetRotationOnStartTransition);

        // RotateMode.Fast takes the shortest route between the two angles, so the target never
        // turns the long way round.
        target.DOLocalRotate(targetRotationOnTransition, duration, RotateMode.Fast).SetDelay(delay).SetEase(easingMethod);
    }

    void OnDisable()
    {
        target.localRotation = Quaternion.Euler(targetRotationOnStart);
    }

    void Start()
    {
        targetRotationOnStart = target.localRotation.eulerAngles;
    }
}
