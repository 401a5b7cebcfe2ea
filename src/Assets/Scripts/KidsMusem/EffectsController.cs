/*
 * Plays pooled particle effects: each of three parent objects holds ready-made child effects, and
 * each call reuses the next child by switching it off, moving it and switching it on again so it
 * restarts. Screen positions become world points along a ray from the main camera, and both smoke
 * methods share one counter.
 */
using UnityEngine;
using ZenraNia;

public class EffectsController : Singleton<EffectsController> {

	public GameObject TapParticles;
	public GameObject DustParticles;
	public GameObject SuccessParticles;

	/// <summary>
	/// Index of the next child in each pool, wrapping to 0 at the child count: with three children
	/// the order is 0, 1, 2, 0.
	/// </summary>
	int numTap, numDust, numSuccess;

	public void ShowTapParticles(Vector3 gesturePosition) {
		Vector3 WorldPos = CalculateWorldPosition (gesturePosition);

		Transform thisEffect = TapParticles.transform.GetChild (numTap);
		thisEffect.gameObject.SetActive (false);
		thisEffect.position = WorldPos;
		thisEffect.gameObject.SetActive (true);

		numTap++;
		if (numTap >= TapParticles.transform.childCount) {
			numTap = 0;
		}
	}

	public void ShowSmokeParticles(Vector3 gesturePosition) {
		Vector3 WorldPos = CalculateWorldPosition (gesturePosition);

		Transform thisEffect = DustParticles.transform.GetChild (numDust);
		thisEffect.gameObject.SetActive (false);
		thisEffect.position = WorldPos;
		thisEffect.gameObject.SetActive (true);

		numDust++;
		if (numDust >= DustParticles.transform.childCount) {
			numDust = 0;
		}
	}

	public void ShowSmokeParticlesInWorldPosition(Vector3 worldPos) {
		Transform thisEffect = DustParticles.transform.GetChild (numDust);
		thisEffect.gameObject.SetActive (false);
		thisEffect.position = worldPos;
		thisEffect.gameObject.SetActive (true);

		numDust++;
		if (numDust >= DustParticles.transform.childCount) {
			numDust = 0;
		}
	}

	public void ShowSuccessParticles(Vector3 gesturePosition) {
		Vector3 WorldPos = CalculateWorldPosition (gesturePosition);

		Transform thisEffect = SuccessParticles.transform.GetChild (numSuccess);
		thisEffect.gameObject.SetActive (false);
		thisEffect.position = WorldPos;
		thisEffect.gameObject.SetActive (true);

		numSuccess++;
		if (numSuccess >= SuccessParticles.transform.childCount) {
			numSuccess = 0;
		}
	}


	Vector3 CalculateWorldPosition(Vector3 gesturePosition) {
		Ray ray = Camera.main.ScreenPointToRay(gesturePosition);
		// Effects appear 12 units from the camera along the ray, whatever the scene holds at that
		// point.
		Vector3 position = ray.GetPoint(12.0f);
		return position;
	}
}
