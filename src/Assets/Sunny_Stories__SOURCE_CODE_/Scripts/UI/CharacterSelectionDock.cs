/*
 * Runs a horizontal dock of character buttons, one for each character not in the current room.
 * Buttons pass drag events here in begin, drag, end order. A drag scrolls the row, and pulling a
 * button upward far enough drops its character into the current location. The slider calls Show
 * and Hide as the dock opens and closes. activeButtons is kept in positionInDock order.
 * ReorderButtons lays the buttons out around the centre, then SetCharactersGroupInPosition snaps
 * the group to a whole slot within the scroll bounds. AddCharacterToDock reinserts a returning
 * character next to the visible button nearest to where it was.
 */
using DG.Tweening;
using DG.Tweening.Core;
using ZenraNia;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterSelectionDock : MonoBehaviour
{
	public static float visibleCharacterMargin = 1.7f;
	public static float spaceBetweenCharacters = 0.7f;

	/// <summary>
	/// Every button in the dock, including those whose character is in the current room or that are
	/// hidden because they are not in the free version.
	/// </summary>
	[HideInInspector]
	public List<CharacterSelectionButton> characterSelectionButtons = new List<CharacterSelectionButton>();
	public Transform charactersGroup;
	public CharacterSelectionDockSlider slider;
	public Transform dockButton;

	public Transform bottomRightAnchor, bottomAnchor;

	[Header("Edge Characters Arrows")]
	public GameObject leftCharacterArrow;
	public GameObject rightCharacterArrow;

	/// <summary>
	/// The button and character picked up by the current drag, set in OnDragBeginOnButton and used
	/// by the pull logic.
	/// </summary>
	private CharacterSelectionButton actualButton;
	private CharacterProperty actualCharacter;

	/// <summary>
	/// Buttons currently shown in the dock, with list index equal to positionInDock.
	/// </summary>
	private List<CharacterSelectionButton> activeButtons = new List<CharacterSelectionButton>();

	private Tweener scrollTweener;
	private Tweener pullTweener;

	/// <summary>
	/// Horizontal limits for charactersGroup, rebuilt by CalculateScrollBounds; both are 0 when
	/// there are five or fewer buttons.
	/// </summary>
	private float minScrollDist;
	private float maxScrollDist;
	private float halfWidth;

	/// <summary>
	/// True from drag start until the pull is cancelled, so a drag can pull at most one character
	/// and stops once the row has scrolled.
	/// </summary>
	private bool canPullCharacter;

	private Vector3 startingGroupPosition = Vector3.zero;
	private Vector3 deltaTouchPosition = Vector3.zero;

	public void ShowCharacterSelectionDock()
	{
		SetActiveButtons();

		for (int i = 0; i < activeButtons.Count; i++)
		{
			activeButtons[i].Pop();
		}

		// Resets the group to the centre after the relayout started by SetActiveButtons.
		Vector3 localPosition = charactersGroup.localPosition;
		localPosition.x = 0;
		charactersGroup.localPosition = localPosition;
	}

	public void Show()
	{
		// No transition, so the buttons start from their final slots and only Pop animates.
		SetActiveButtons(false);

		for (int i = 0; i < activeButtons.Count; i++)
		{
			activeButtons[i].Pop();
		}
		SetArrows();
		Singleton<GameUIManager>.instance.HideBackLocationButton();
	}

	public void Hide()
	{
		for (int i = 0; i < activeButtons.Count; i++)
		{
			activeButtons[i].GoDown();
		}
		// Brings back the back button only if the current location has one.
		if (Singleton<SceneLocationController>.instance.actualLocation.backLocationButton != null)
		{
			Singleton<GameUIManager>.instance.ShowBackLocationButton();
		}
	}

	public void OnDragBeginOnButton(PointerEventData eventData, CharacterSelectionButton button)
	{
		CalculateScrollBounds();
		if (scrollTweener != null)
		{
			scrollTweener.Kill();
		}

		actualCharacter = button.originalCharacter;
		actualButton = button;

		startingGroupPosition = charactersGroup.localPosition;

		canPullCharacter = true;
	}

	public void OnDragOnButton(PointerEventData eventData, CharacterSelectionButton button)
	{
		Vector3 localPosition = charactersGroup.localPosition;

		// Converts the pixel delta to dock units so a drag the full screen height moves 3.15
		// units. For example, 100 px on a 1080 px screen moves about 0.29.
		deltaTouchPosition = (eventData.delta * (3.15f / Screen.height));

		// The row only scrolls when more than five buttons exist. Past either bound, motion
		// outward is damped to 2%, giving a rubber-band feel.
		if (activeButtons.Count > 5)
		{
			if (localPosition.x > maxScrollDist && deltaTouchPosition.x > 0)
				localPosition.x += deltaTouchPosition.x * 0.02f;
			else if (localPosition.x < minScrollDist && deltaTouchPosition.x < 0)
				localPosition.x += deltaTouchPosition.x * 0.02f;
			else
				localPosition.x += deltaTouchPosition.x;

			charactersGroup.localPosition = localPosition;
		}

		if (canPullCharacter)
		{
			Vector3 targetLocalPos = actualButton.view.transform.localPosition;

			if ((targetLocalPos.y < actualButton.posY && deltaTouchPosition.y < 0) || (startingGroupPosition.y - deltaTouchPosition.y < -100))
				targetLocalPos.y += deltaTouchPosition.y * 0.1f;
			else
				targetLocalPos.y += deltaTouchPosition.y;

			actualButton.view.transform.localPosition = targetLocalPos;

			// A finger more than 100 px above its press point pulls the character out. Otherwise,
			// a horizontal scroll of more than 0.5 units means the user is scrolling, so the
			// button springs back.
			if (eventData.pressPosition.y - eventData.position.y < -100)
				PullCharacterFromDock(eventData);
			else
			{
				if (Mathf.Abs(startingGroupPosition.x - charactersGroup.localPosition.x) > 0.5f)
					CancelCharacterPull();
			}
		}

		UpdateButtonsInEdge();
	}

	public void OnDragEndOnButton(PointerEventData eventData, CharacterSelectionButton button)
	{
		CancelCharacterPull();
		int direction = 0;
		
		// Only short swipes, under 100 px, step one slot in the swipe direction. Longer drags just
		// snap to the nearest slot.
		bool distanceIsSmall = Mathf.Abs(eventData.pressPosition.x - eventData.position.x) < 100;

		if (eventData.pressPosition.x > eventData.position.x && distanceIsSmall)
		{
			direction = -1;
		}
		else if (eventData.pressPosition.x < eventData.position.x && distanceIsSmall)
		{
			direction = 1;
		}

		SetCharactersGroupInPosition(direction);
	}

	public void AddCharacterToDock(CharacterProperty character, int direction)
	{
		// The character's x in dock space decides which visible neighbours it lands between.
		float characterPos = base.transform.InverseTransformPoint(character.transform.position).x;

		for (int i = 0; i < characterSelectionButtons.Count; i++)
		{
			if (characterSelectionButtons[i].originalCharacter == character)
			{
				characterSelectionButtons[i].SetButtonEnabled(true);
				characterSelectionButtons[i].AddCharacterToButton();

				// An empty dock needs no neighbour search; the button just takes slot 0.
				if (activeButtons.Count == 0)
				{
					characterSelectionButtons[i].positionInDock = 0;
					activeButtons.Insert(0, characterSelectionButtons[i]);
					ReorderButtons();
					break;
				}

				int finalIndex = 0;

				// direction -1 takes the smallest slot among visible buttons to the right of the
				// character, or the end of the list if there are none.
				if (direction == -1)
				{
					finalIndex = activeButtons.Count;

					foreach (var button in activeButtons)
					{
						float position = base.transform.InverseTransformPoint(button.transform.position).x;
						if (button.isVisibleOnScreen && position > characterPos)
						{
							if (button.positionInDock < finalIndex)
							{
								finalIndex = button.positionInDock;
							}
						}
						
					}
				}
				else if (direction == 1)
				{
					// direction 1 places the character one past the largest slot among visible
					// buttons to its left.
					finalIndex = 0;

					foreach (var button in activeButtons)
					{
						float position = base.transform.InverseTransformPoint(button.transform.position).x;
						if (button.isVisibleOnScreen && position < characterPos)
						{
							if (button.positionInDock >= finalIndex)
							{
								finalIndex = button.positionInDock;
							}
						}
					}
					finalIndex++;
				}

				// Shifts later slots up by one so positionInDock stays contiguous and matches the
				// list index used by Insert.
				foreach (var button in activeButtons)
				{
					if (button.positionInDock >= finalIndex)
					{
						button.positionInDock++;
					}
				}

				characterSelectionButtons[i].positionInDock = finalIndex;
				activeButtons.Insert(finalIndex, characterSelectionButtons[i]);
				// Scrolls the group one slot opposite to direction, keeping the neighbours where
				// they were on screen.
				ReorderButtons(-direction, true);
				break;
			}
		}

		// Runs whether or not a matching button was found.
		Singleton<SceneLocationController>.instance.actualLocation.OnCharacterLeft(character);
	}

	public void HideCharacterSelectionDock()
	{
		for (int i = 0; i < activeButtons.Count; i++)
		{
			activeButtons[i].GoDown();
		}
	}

	public void SetCharactersGroupInPosition(float delta = 0, bool useTransition = true)
	{
		if (scrollTweener != null)
		{
			scrollTweener.Kill();
		}
		CalculateScrollBounds();

		float xValue = 0;
		Vector3 localPosition = charactersGroup.localPosition;
		// Snaps to the nearest slot and steps delta slots. For example, x 0.9 gives round(1.29) =
		// 1; with delta -1 that is 0, so x becomes 0.
		xValue = Mathf.Round(localPosition.x / spaceBetweenCharacters);
		xValue += delta;
		xValue = (xValue * spaceBetweenCharacters);

		// With five or fewer buttons there is no scroll. An even count is offset by half a slot
		// (0.35) to centre it, because ReorderButtons puts an even row half a slot left of centre.
		if (activeButtons.Count > 5)
		{
			xValue = Mathf.Clamp(xValue, minScrollDist, maxScrollDist);
		}
		else if (activeButtons.Count % 2 == 0)
		{		
			xValue = 0.35f;		
		}
		else
		{
			xValue = 0f;
		}

		if (useTransition)
		{
			// UpdateButtonsInEdge runs on every tween step so the edge arrows follow the scroll.
			scrollTweener = charactersGroup.DOLocalMoveX(xValue, 0.5f).SetEase(Ease.OutExpo).OnUpdate(UpdateButtonsInEdge);
		}
		else
		{
			charactersGroup.localPosition = new Vector3(xValue, charactersGroup.localPosition.y, charactersGroup.localPosition.z);
		}
	}

	private void CancelCharacterPull()
	{
		if (canPullCharacter)
		{
			canPullCharacter = false;

			if (pullTweener != null)
			{
				pullTweener.Kill();
				pullTweener = null;
			}

			// Springs the button back to its resting height, killing any earlier spring so two
			// tweens never fight.
			pullTweener = actualButton.view.transform.DOLocalMoveY(actualButton.posY, 0.3f).SetEase(Ease.OutBack);
		}
	}

	private void UpdateButtonsInEdge()
	{
		foreach (var item in activeButtons)
		{
			item.CheckEdgePosition();
		}
		SetArrows();
	}

	private void PullCharacterFromDock(PointerEventData eventData)
    {
        actualButton.SetButtonEnabled(false);
        actualCharacter.transform.SetParent(Singleton<SceneLocationController>.instance.actualLocation.transform);
        actualCharacter.PullCharacterFromSelectionBar();
        Interactable.TransferTouch(eventData, actualCharacter.gameObject);
        actualCharacter.MoveToNewLocation(Singleton<SceneLocationController>.instance.actualLocation);
		actualCharacter.interactable.LookAtCamera();
        Singleton<EffectsController>.instance.ShowSmokeParticles(eventData.position);

        // Keeps the character at its current camera distance plus 3.5 units forward, placed under
        // the finger along the touch ray.
        float distFromCamera = Vector3.Distance(actualCharacter.transform.position + Camera.main.transform.forward * 3.5f, Camera.main.transform.position);
        Ray ray = Camera.main.ScreenPointToRay(eventData.position);
        Vector3 worldPos = ray.GetPoint(distFromCamera);

        actualCharacter.transform.position = worldPos;

        actualCharacter.stateController.SetState(CharacterState.Idle);
        actualCharacter.GetComponent<Interactable>().betweenInteractablesCollider.enabled = false;
		
        // Closes the gap by decrementing every button above the removed slot before the relayout.
        activeButtons.Remove(actualButton);

        foreach (var item in characterSelectionButtons)
        {
            if (item.positionInDock > actualButton.positionInDock)
                item.positionInDock--;
        }

        ReorderButtons();
    }

    private void SetActiveButtons(bool useTransition = true)
	{
		UpdateActiveButtons();		
		ReorderButtons(0, useTransition);
	}

    private void UpdateActiveButtons()
    {
        activeButtons.Clear();
        foreach (var button in characterSelectionButtons)
        {
            // Only characters absent from the current room get a dock button; slots are renumbered
            // 0..n-1 in list order.
            if (!button.CheckIfCharacterIsInActualRoom())
                activeButtons.Add(button);
        }

        for (int i = 0; i < activeButtons.Count; i++)
        {
            activeButtons[i].positionInDock = i;
        }
    }

    private void ReorderButtons(float delta = 0, bool useTransition = true)
	{
		// The leftmost slot sits floor(n/2) slots left of zero. With 4 buttons that is -1.4,
		// giving -1.4, -0.7, 0, 0.7; with 5 it gives -1.4..1.4.
		float extremeXPos = Mathf.Floor(activeButtons.Count / 2f) * -spaceBetweenCharacters;

		foreach (var button in activeButtons)
		{
			// Buttons still in their own animation are placed directly, without a tween.
			if (button.isAnimating || !useTransition)
			{
				button.transform.localPosition = new Vector3(extremeXPos + button.positionInDock * spaceBetweenCharacters, 0, 0);
			}
			else
			{
				button.transform.DOLocalMoveX(extremeXPos + button.positionInDock * spaceBetweenCharacters, 0.5f).SetEase(Ease.OutExpo);
			}
		}

		SetCharactersGroupInPosition(delta, useTransition);
	}

	private void SetArrows()
	{
		bool canTurnLeft = false;
		bool canTurnRight = false;

		foreach (var button in activeButtons)
		{
			// An arrow shows when any button reports it is cut off at that edge.
			if (button.edgeSide == -1)
				canTurnLeft = true;
			else if (button.edgeSide == 1)
				canTurnRight = true;
		}
		leftCharacterArrow.SetActive(canTurnLeft);
		rightCharacterArrow.SetActive(canTurnRight);
	}

	private void CalculateScrollBounds()
	{
		if (activeButtons.Count > 5)
		{
			// For 8 buttons, (8-5)/2 = 1.5, so min = -0.7 and max = ceil(1.5)*0.7 = 1.4.
			minScrollDist = Mathf.Floor((activeButtons.Count - 5) / 2f) * -spaceBetweenCharacters;
			maxScrollDist = Mathf.Ceil((activeButtons.Count - 5) / 2f) * spaceBetweenCharacters;
		}
		else
		{
			minScrollDist = 0;
			maxScrollDist = 0;
		}
	}

	private void CreateCharacterButtons(bool userBoughtFullVersion = false)
	{
		foreach (var button in characterSelectionButtons)
		{
			// Buttons stay visible only if they are included in the free version or the app is the
			// full version.
			button.gameObject.SetActive(button.isIncludedInFreeVersion || Singleton<GameManager>.instance.appDefinition.isFullVersion);
		}
	}

	public void OnUserBoughtFullVersion()
	{
		// Closes the dock first, then updates which buttons are shown.
		slider.CloseDock(true);

		CreateCharacterButtons(false);
	}

	private void Start()
	{
		CreateCharacterButtons();

        SetActiveButtons();

        // Puts the anchor at the screen's bottom-right corner, 5.5 units in front of the camera.
        // Its local x then gives half the visible width, and the dock button sits 0.5 units inside
        // the right edge.
        bottomRightAnchor.position = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 5.5f));
		halfWidth = bottomRightAnchor.localPosition.x;
		bottomAnchor.localPosition = new Vector3(0, bottomRightAnchor.localPosition.y, 5.5f);
		dockButton.localPosition = new Vector3(halfWidth - 0.5f, -0.07f, 0);
	}
}
