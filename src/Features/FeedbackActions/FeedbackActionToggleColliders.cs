/*
 * Switches every collider under the target on or off each time feedback plays, starting in the
 * activeOnStart state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionToggleColliders : MonoBehaviour, IFeedbackAction
{
    public GameObject target;
    public bool activeOnStart;


    // Private Variables

    private bool isColliderActive;


    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
        ToggleColliders();
    }


    // Methods

    private void ToggleColliders ()
    {
        isColliderActive = !isColliderActive;
        // Searches the target and its active children on each call, so colliders on inactive
        // children are left as they are.
        foreach (var item in target.GetComponentsInChildren<Collider>())
        {
            item.enabled = isColliderActive;
        }
    }


    // Private Methods

    private void Start()
    {
        isColliderActive = !activeOnStart;
        ToggleColliders();
    }
}
