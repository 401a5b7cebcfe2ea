using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZenraNia;

public class CharacterSelectionButtonTouchDetector : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	/* This class detect the touch from each selection character image
	 * Depending on the drag, it sends the drop event from the selection to a behaviour reaction
	 */

	public CharacterSelectionDock dock;

	private CharacterSelectionButton button;

    private void Awake ()
    {
        button = GetComponentInParent<CharacterSelectionButton>();
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        // Begins to drag the Button
        dock.OnDragBeginOnButton(eventData, button);
    }

    void IDragHandler.OnDrag (PointerEventData eventData)
	{
        // Is dragging the Button
        dock.OnDragOnButton(eventData, button);
	}

	void IEndDragHandler.OnEndDrag (PointerEventData eventData) {
        // Ends the drag on the Button
		dock.OnDragEndOnButton(eventData, button);
	}
}
