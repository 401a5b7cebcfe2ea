/*
 * Reacts when chalk or an eraser is dragged over a classroom board. Half a second later the eraser
 * shows board 0 and the chalk advances to the next board, skipping 0, with a success sound and
 * particles. isWaitingToChangeBoard blocks repeat triggers while hovering, and a two-second
 * coroutine clears it after a change so continued hovering can change the board again. Leaving or
 * dropping cancels both pending coroutines and resets the flags.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ClassBoardReceiver : ReceiverReaction
{
	public GameObject[] boards;

	private IEnumerator delayedUpdateBoard;
	private IEnumerator delayedAllowBoard;

	/// <summary>
	/// Board 0 is set only by EraseBoard; NextBoard and Start choose only indices 1 and up.
	/// </summary>
	private int boardNum = 0;

	private bool isWaitingToChangeBoard = false;
	private bool isWaitingToAllowBoard = false;

	public override bool CheckReactionConditions(Interactable interactable)
	{
		if (interactable.interactableType == InteractableType.ClassBoardChalk || interactable.interactableType == InteractableType.ClassBoardEraser) {
			return true;
		}
		return false;
	}

	public override bool OnDragOver(Interactable interactable, bool isCapturedByOtherReceiver = false)
	{
		// interactableToReact comes from ReceiverReaction; one change is scheduled per hover until
		// AllowToWriteOnBoard clears the flag.
		if (interactable == interactableToReact && !isWaitingToChangeBoard) {
			isWaitingToChangeBoard = true;

			if (interactable.interactableType == InteractableType.ClassBoardEraser) {
				delayedUpdateBoard = EraseBoard();
				StartCoroutine(delayedUpdateBoard);
			} else if (interactable.interactableType == InteractableType.ClassBoardChalk) {
				delayedUpdateBoard = NextBoard();
				StartCoroutine(delayedUpdateBoard);
			}
		}
		return false;
	}

	public override void OnDragExit(Interactable interactable)
	{
		if (interactableToReact == interactable) {
			if (delayedUpdateBoard != null) {
				StopCoroutine(delayedUpdateBoard);
			}

			if (delayedAllowBoard != null) {
				StopCoroutine(delayedAllowBoard);
			}

			isWaitingToChangeBoard = false;
			isWaitingToAllowBoard = false;
		}
	}

	public override bool OnDropOver(Interactable interactable)
	{
		if (interactableToReact == interactable) {
			if (delayedUpdateBoard != null) {
				StopCoroutine(delayedUpdateBoard);
			}

			if (delayedAllowBoard != null) {
				StopCoroutine(delayedAllowBoard);
			}

			StopCoroutine(delayedUpdateBoard);
			isWaitingToChangeBoard = false;
			isWaitingToAllowBoard = false;
		}
		return false;
	}

	public override void OnDropWithoutReaction(Interactable interactable)
	{
		if (interactableToReact == interactable) {
			if (delayedUpdateBoard != null) {
				StopCoroutine(delayedUpdateBoard);
			}

			if (delayedAllowBoard != null) {
				StopCoroutine(delayedAllowBoard);
			}

			StopCoroutine(delayedUpdateBoard);
			isWaitingToChangeBoard = false;
			isWaitingToAllowBoard = false;
		}
	}

	private IEnumerator EraseBoard()
	{
		yield return new WaitForSeconds(0.5f);

		boardNum = 0;
		UpdateBoard();
	}

	private IEnumerator NextBoard()
	{
		yield return new WaitForSeconds(0.5f);

		// Cycles through 1..Length-1: with 4 boards, 3 becomes 1 rather than 0.
		boardNum++;
		if (boardNum >= boards.Length) {
			boardNum = 1;
		}

		UpdateBoard();
	}

	private void UpdateBoard(bool isStart = false)
	{
		// Start passes isStart so the first board appears without sound or particles.
		if (!isStart) {
			GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSuccess);
			EffectsController.instance.ShowSuccessParticles(Camera.main.WorldToScreenPoint(transform.position));
		}

		for (int i = 0; i < boards.Length; i++) {
			boards[i].SetActive(boardNum == i);
		}

		// Schedules the two-second unlock once; a second change inside that window does not stack
		// another timer.
		if (!isWaitingToAllowBoard) {
			isWaitingToAllowBoard = true;
			delayedAllowBoard = AllowToWriteOnBoard();
			StartCoroutine(delayedAllowBoard);
		}
	}

	private IEnumerator AllowToWriteOnBoard()
	{
		yield return new WaitForSeconds(2.0f);
		isWaitingToChangeBoard = false;
		isWaitingToAllowBoard = false;
	}

	private void Start()
	{
		// The upper bound is exclusive, so the opening board is in 1..Length-1 and never the
		// erased one.
		boardNum = UnityEngine.Random.Range(1, boards.Length);
		UpdateBoard(true);
	}
}
