using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Reaction of a touch from player using only Unity Events and IFeedbackActions
/// </summary>
public class TapReaction : MonoBehaviour, IPointerClickHandler
{
    public float cooldownTime = 1f;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (isPlayingFeedback)
            return;
        isPlayingFeedback = true;

        // Play each behaviour feedback
        foreach (var item in feedbackActions)
        {
            item.PlayFeedbackAction(eventData);
        }

        DOVirtual.DelayedCall(cooldownTime, () => EndCooldown());
    }


    //  Private Variables 

    private IFeedbackAction[] feedbackActions;
    bool isPlayingFeedback;


    // Private Methods

    private void EndCooldown()
    {
        isPlayingFeedback = false;
    }

    private void Awake()
    {
        feedbackActions = GetComponents<IFeedbackAction>();
    }
}
