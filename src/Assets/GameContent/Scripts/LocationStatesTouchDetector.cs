/*
 * Implementing the three drag interfaces lets this object receive EventSystem drag events; each
 * handler is empty, so drags on it have no effect.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LocationStatesTouchDetector : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {


	public LocationStatesController locationStatesController;

	public void OnBeginDrag (PointerEventData eventData) { }     
	public void OnDrag (PointerEventData eventData){ }     
	public void OnEndDrag (PointerEventData eventData) { }

}
