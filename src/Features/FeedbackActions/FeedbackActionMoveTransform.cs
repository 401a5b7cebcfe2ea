/*
 * Tweens a target between two local positions, each with its own duration, delay and ease,
 * reversing on every feedback play; Start moves it to the configured initial side the same way.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionMoveTransform : MonoBehaviour, IFeedbackAction
{
    public Transform target;

    public float tweenerTimeOnEnabled = 0.5f;
    public float tweenerTimeOnDisabled = 0.5f;

    [Space(12)]
    [Header("On Switch Enabled")]
    public Vector3 positionOnEnabled;
    public Ease tweenerEaseOnEnabled;
    public float tweenerDelayOnEnabled;

    [Space(12)]
    [Header("On Switch Disabled")]
    public Vector3 positionOnDisabled;
    public Ease tweenerEaseOnDisabled;
    public float tweenerDelayOnDisabled;

    [Space(12)]
    [Header("Is Enabled On Start")]
    public bool isEnabledOnStart;


    // Private Variables

    private Tweener targetTweener;
    private bool isEnabled;


    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
        ToggleTransform();
    }


    // Methods

    private void ToggleTransform ()
    {
        // Killing the old tween first means a toggle mid-move starts from the current position
        // instead of two tweens fighting.
        if (targetTweener != null)
        {
            targetTweener.Kill();
            targetTweener = null;
        }

        isEnabled = !isEnabled;

        if (isEnabled)
        {
            targetTweener = target.DOLocalMove(positionOnEnabled, tweenerTimeOnEnabled).SetDelay(tweenerDelayOnEnabled).SetEase(tweenerEaseOnEnabled);
        }
        else
        {
            targetTweener = target.DOLocalMove(positionOnDisabled, tweenerTimeOnDisabled).SetDelay(tweenerDelayOnDisabled).SetEase(tweenerEaseOnDisabled);
        }
    }


    // Private Methods

    private void Start()
    {
        // Pre-inverting lets the toggle land on the start state: with isEnabledOnStart true,
        // isEnabled becomes false, then true, and the target tweens to positionOnEnabled.
        isEnabled = !isEnabledOnStart;
        ToggleTransform();
    }
}
