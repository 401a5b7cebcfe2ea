/*
 * On a pointer feedback action, asks the linked volcano to show its hint.
 */
using ZenraNia;
using UnityEngine.EventSystems;
using UnityEngine;

public class Experiment1_TapHint : MonoBehaviour, IFeedbackAction
{
    public Experiment1_Volcano volcano;

    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
        volcano.ShowHint();
    }
}
