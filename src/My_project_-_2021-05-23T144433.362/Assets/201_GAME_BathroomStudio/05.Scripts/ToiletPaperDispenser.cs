/*
 * Hands out pre-placed paper pieces by drag. Each drag event with children left takes the first
 * child of paperGroup, makes it a physical interactable, and moves it into the current location's
 * interactablesGroup. That removes it from paperGroup, so the roll view hides once no pieces
 * remain.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToiletPaperDispenser : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    
    public GameObject paperRollView;
    public Transform paperGroup;

    System.Collections.IEnumerator Start()
    {
        // Waiting one frame before hiding the pieces lets other components see them active in
        // their first frame.
        yield return null;
        for (int i = 0; i < paperGroup.childCount; i++)
        {
            paperGroup.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void UpdateView()
    {
        if(paperGroup.childCount > 0)
        {
            paperRollView.SetActive(true);
        }
        else
        {
            paperRollView.SetActive(false);
        }
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        if (paperGroup.childCount > 0)
        {
            Interactable interactable = paperGroup.GetChild(0).GetComponent<Interactable>();

            interactable.interactableRigidbody.isKinematic = false;
            interactable.surfaceCollider.isTrigger = false;

            interactable.SetBusy(false);

            interactable.gameObject.SetActive(true);
            // Reparenting lowers paperGroup.childCount, so the next drag takes the following
            // piece. UpdateView then reads the reduced count.
            interactable.transform.SetParent(ZenraNia.Singleton<SceneLocationController>.instance.actualLocation.interactablesGroup);

            UpdateView();

            // The ongoing drag is passed to the new piece so the pointer keeps moving it.
            Interactable.TransferTouch(eventData, interactable.gameObject);
        }
    }
}
