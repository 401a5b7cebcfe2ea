/*
 * Coordinates two sliding doors and the storages behind them. After each slide it decides which
 * doors accept taps, and it enables a storage's colliders only when both doors have slid to the
 * side away from it.
 */
using UnityEngine;
using UnityEngine.Events;

public class SlidingDoorController : MonoBehaviour
{
	public int controllerSide;
	public SlidingDoorTapReaction leftDoor;
	public SlidingDoorTapReaction rightDoor;

	public GameObject leftStorage;
    public GameObject rightStorage;

	public void OnDoorSlided()
	{
		// The door on controllerSide always accepts taps; the other door accepts them only when
		// the two doors are on different sides.
		if (controllerSide == 0) {
			leftDoor.SetTapDetector(true);
			rightDoor.SetTapDetector(leftDoor.side != rightDoor.side);
		} else {
			leftDoor.SetTapDetector(leftDoor.side != rightDoor.side);
			rightDoor.SetTapDetector(true);
		}

		// The left storage opens when both doors are on side 1 and the right when both are on side
		// 0; Start closes off both.
		SetCollidersState(leftStorage, leftDoor.side == 1 && rightDoor.side == 1);
		SetCollidersState(rightStorage, leftDoor.side == 0 && rightDoor.side == 0);
	}

	private void SetCollidersState(GameObject targetStorage, bool isColliderActive)
	{
		Collider[] allColliders = targetStorage.GetComponentsInChildren<Collider>();

		foreach(Collider col in allColliders) {
			col.enabled = isColliderActive;
		}
	}

	private void Start()
	{
		SetCollidersState(leftStorage, false);
		SetCollidersState(rightStorage, false);
	}
}
