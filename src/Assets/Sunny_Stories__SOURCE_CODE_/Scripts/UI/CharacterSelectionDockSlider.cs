/*
 * Slides the dock up and down by its handle. Dragging follows the finger in world y and clamps
 * between 0 and expandedPosition, squashing the handle past either end. Dragging too far ends the
 * drag early. Release opens the dock if it finished higher than it started and closes it
 * otherwise, and a click toggles it. isDragging pauses the idle wobble in Update until the
 * handle's settle tween completes.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterSelectionDockSlider : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
	private float expandedPosition = 0.83f;

	public CharacterSelectionDock selectionDock;
	public Transform dockTransform;
	public Transform dragger;
	public bool dockOpened = false;

	private float deltaTouchPosition;
	private float lastTouchPosition;
	/// <summary>
	/// Never assigned in this class, so it stays 0, the same value as the drag's lower clamp.
	/// </summary>
	private float collapsedPosition;
	private float draggedDockY;
	private float dragStartDockY;
	private bool isDragging = false;

	void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
	{
		isDragging = true;
		// Uses the press-hit distance as depth so every touch maps onto the same plane as the
		// handle.
		float constantZ = Vector3.Distance(eventData.pointerPressRaycast.worldPosition, Camera.main.transform.position);

		Vector3 mousePosition = new Vector3(eventData.position.x, eventData.position.y, constantZ);

		Vector3 worldTouchPosition = Camera.main.ScreenToWorldPoint(mousePosition);

		draggedDockY = dockTransform.localPosition.y;
		dragStartDockY = draggedDockY;
		deltaTouchPosition = worldTouchPosition.y;
		lastTouchPosition = worldTouchPosition.y;
	}

	void IDragHandler.OnDrag(PointerEventData eventData)
	{
		isDragging = true;
		float constantZ = Vector3.Distance(eventData.pointerPressRaycast.worldPosition, Camera.main.transform.position);

		Vector3 mousePosition = new Vector3(eventData.position.x, eventData.position.y, constantZ);

		Vector3 worldTouchPosition = Camera.main.ScreenToWorldPoint(mousePosition);

		deltaTouchPosition = worldTouchPosition.y - lastTouchPosition;
		lastTouchPosition = worldTouchPosition.y;

		draggedDockY += deltaTouchPosition;

		float finalPosition = draggedDockY;
		float stretchingAmount = 0;

		if (finalPosition < 0)
		{
			finalPosition = 0;
			// Below the bottom, stretch is half the overshoot. Past 1, meaning dragged below -2,
			// the drag is ended.
			stretchingAmount = Mathf.Abs(draggedDockY * 0.5f);

			if (stretchingAmount > 1.0f)
				ExecuteEvents.Execute(eventData.pointerPress, eventData, ExecuteEvents.endDragHandler);
		}
		else if (finalPosition > expandedPosition)
		{
			finalPosition = expandedPosition;
			// Above the top, stretch goes negative. For example, dragged 1.3 gives 0.83 - 1.3 =
			// -0.47, below -0.35, which ends the drag.
			stretchingAmount = (expandedPosition - Mathf.Abs(draggedDockY));

			if (stretchingAmount < -0.35f)
				ExecuteEvents.Execute(eventData.pointerPress, eventData, ExecuteEvents.endDragHandler);
		}

		dockTransform.localPosition = new Vector3(0.0f, finalPosition, 0.0f);

		// Scale Stretch effect
		dragger.localScale = new Vector3(1 + stretchingAmount, 1 - (stretchingAmount * 0.5f), 1);
	}

	void IEndDragHandler.OnEndDrag(PointerEventData eventData)
	{
		// Clearing pointerDrag stops further drag events after a forced end.
		eventData.pointerDrag = null;
		if (dragStartDockY < draggedDockY)
		{
			OpenDock();
		}
		else
		{
			CloseDock();
		}

		dragger.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic).OnComplete(() =>
		{ 
			isDragging = false;
		});
	}

	void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
	{
		// Ignores the click that ends a drag, so a drag does not toggle the dock twice.
		if (!eventData.dragging)
		{
			isDragging = true;
			if (dockOpened)
			{
				CloseDock();
				dragger.DOScale(new Vector3(0.8f, 1.2f, 1), 0.1f);
			}
			else
			{
				OpenDock();
				dragger.DOScale(new Vector3(1.2f, 0.8f, 1), 0.1f);
			}
			dragger.DOScale(Vector3.one, 0.5f).SetDelay(0.15f).SetEase(Ease.OutElastic).OnComplete(() => { isDragging = false; });
		}
	}

	private void OpenDock()
	{
		if (!dockOpened)
		{
			// The flag guards against opening twice and replaying Show and the sound.
			selectionDock.Show();
			dockOpened = true;
			dockTransform.DOLocalMoveY(expandedPosition, 0.5f).SetEase(Ease.OutExpo);
			Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.OpenWindow, SoundKitChannel.SFX_CHANNEL);
		}
	}

	public void CloseDock(bool shouldPlaySound = true)
	{
		if (dockOpened)
		{
			selectionDock.Hide();
			dockOpened = false;
			dockTransform.DOLocalMoveY(collapsedPosition, 0.5f).SetEase(Ease.OutExpo);

			if (shouldPlaySound)
				Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.ParentalGateWrongButton, SoundKitChannel.SFX_CHANNEL);
		}
	}

	public void HideDockForIntroduction()
	{ 
		// Parks the dock below its collapsed height while the introduction runs.
		dockTransform.localPosition = new Vector3(dockTransform.localPosition.x, -0.7f, dockTransform.localPosition.z);
	}

	public void ShowDockAfterIntroduction()
	{
		dockOpened = false;
		dockTransform.DOLocalMoveY(collapsedPosition, 0.5f).SetDelay(0.5f).SetEase(Ease.OutExpo);
	}

	void Update()
	{
		if (!isDragging)
		{
			// Sine and cosine are a quarter cycle apart, so the handle wobbles 2% on each axis at
			// 6 rad/s.
			float ellipsisBigger = 1 + 0.02f * Mathf.Cos(6 * Time.time);
			float ellipsisSmaller = 1 + 0.02f * Mathf.Sin(6 * Time.time);

			dragger.localScale = new Vector3(ellipsisBigger, ellipsisSmaller, 1);

		}
	}
}
