/*
 * Drops one random garbage piece at a random child spawn point while the player is in this
 * location, at most one piece at a time. Start hides every piece and registers this dispatcher
 * with each, and a trashed piece reports back through OnGarbageTrashed to allow the next drop.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class LocationGarbageDispatcher : MonoBehaviour {

	public Interactable[] garbageObjects;

	public LocationController location;

	bool garbageDispatched = false;

	public void OnGarbageTrashed(){
		garbageDispatched = false;
	}

	public void CheckIfShouldDispatchGarbage(){
		if( SceneLocationController.instance.actualLocation == location && !garbageDispatched ){
			// The upper bound 4 is excluded, so this is a one-in-three chance per check.
			int rand = Random.Range( 1, 4 );
			if( rand == 1 ){
				DispatchGarbage();
			}
		}
	}

	void DispatchGarbage(){
		int randomIndex = Random.Range( 0, garbageObjects.Length );
		Interactable newGarbage = garbageObjects[ randomIndex ];

		newGarbage.gameObject.SetActive( true );
		newGarbage.interactableRigidbody.isKinematic = false;
		newGarbage.surfaceCollider.isTrigger = false;
		int randomPivotIndex = Random.Range( 0, this.transform.childCount );
		newGarbage.transform.position = this.transform.GetChild( randomPivotIndex ).position;
		newGarbage.SetBusy( false );
		garbageDispatched = true;
	}

	void Start(){
		for( int i=0; i<garbageObjects.Length; i++ ){
			garbageObjects[i].GetComponent<ReturnToGarbageDispatcher>().SetGarbageDispatcher( this );
			garbageObjects[i].gameObject.SetActive( false );
		}
	}
}
