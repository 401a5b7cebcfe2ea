/*
 * Toggles the target object's active state on each feedback play.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionToggleGameObject : MonoBehaviour, IFeedbackAction
{
    public GameObject target;
    public bool activeOnStart;


    // Private Variables

    private bool isGameObjectActive;


    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
        ToggleGameObject();
    }


    // Methods

    private void ToggleGameObject ()
    {
        isGameObjectActive = !isGameObjectActive;
        target.SetActive(isGameObjectActive);
    }


    // Private Methods

    private void Start()
    {
        // Stored inverted so the toggle in the next call sets the target to activeOnStart, e.g.
        // true becomes false, then true.
        isGameObjectActive = !activeOnStart;
        ToggleGameObject();
    }
}
