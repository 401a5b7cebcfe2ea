/*
 * Forwards each pointer click to the dock's SetCharactersGroupInPosition, passing this object's
 * delta.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterSelectionArrowTouchDetector : MonoBehaviour, IPointerClickHandler {
    public CharacterSelectionDock characterSelectionDock;
    public float delta;

    void IPointerClickHandler.OnPointerClick (PointerEventData eventData)
    {
        characterSelectionDock.SetCharactersGroupInPosition(delta, true);
    }
}
