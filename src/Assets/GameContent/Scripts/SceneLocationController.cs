/*
 * Moves the scene camera between locations and keeps input, lighting, sound and location activity
 * consistent around each move. MoveToNewLocation locks touch and drag input, notifies registered
 * locations, logs time spent in the location being left, then tweens the camera and pivot. When
 * the position tween completes it calls OnLocationChangeTransitionEnded, which leaves only the
 * current location and its visible neighbours active and unlocks input. Start runs that same end
 * pass once, a few frames after launch, to lay out the starting location.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using ZenraNia;

public class SceneLocationController : Singleton<SceneLocationController> {

	[Space(12)]
	[Header("Camera References")]
	public Transform cameraTransform;
	public Transform cameraPivot;

	[Space(12)]
	[Header("Character Selection Dock")]
	public CharacterSelectionDock characterSelectionDock;

	[Space(12)]
	[Header("Outside Locations")]
	public LocationController[] outsideLocations;

	[Space(12)]
	[Header("Location at Game Start")]
	public LocationController startingLocation;

	/// <summary>
	/// Filled only through AddLocation; the end-of-transition pass toggles just these entries, so
	/// an unregistered location is never activated or deactivated.
	/// </summary>
	List<LocationController> locationControllers = new List<LocationController>();

	public LocationController actualLocation{ get; private set;}

	public bool isMovingToNewLocation{get; private set;}

	// Analytics
	float lastPlayingTimestamp;

	/// <summary>
	/// actualLocation must already be set, because its name is read for analytics before it is
	/// replaced. Only the position tween has OnComplete, so input unlocks when that tween finishes;
	/// the rotation tweens share its duration and delay.
	/// </summary>
	public void MoveToNewLocation( LocationController newLocation, bool keepCameraHorizontalPosition, float transitionDuration, float transitionDelay ){

		isMovingToNewLocation = true;
		GameDelegate.instance.touchRaycaster.enabled = false;
		GameDelegate.instance.touchRaycaster2D.enabled = false;
		GameDelegate.instance.allowDrag = false;

		GameUIManager.instance.HideBackLocationButton();


		foreach( LocationController controller in locationControllers ){
			controller.OnLocationChangeStart();
		}
		// Runs before actualLocation is reassigned so the elapsed time is credited to the location
		// being left.
		SavePlayingTimeAnalytics( actualLocation.gameObject.name );


		actualLocation = newLocation;

		// A location with a state object shows the states panel chosen by its GameObject name; a
		// location without one hides both panels.
		if (actualLocation.locationState != null) {
			if( actualLocation.gameObject.name == "Sports" )
				GameUIManager.instance.sportsLocationStatesController.Show();
			else if( actualLocation.gameObject.name == "Theatre" )
				GameUIManager.instance.theatreLocationStatesController.Show();

			actualLocation.locationState.OnLocationEnter();
		} else {
			GameUIManager.instance.sportsLocationStatesController.Hide();
			GameUIManager.instance.theatreLocationStatesController.Hide();
		}

		actualLocation.OnLocationEntered();
		foreach( LocationController controller in actualLocation.visibleLocations ){
			controller.OnLocationEntered();
		}

		Vector3 targetCamPosition = newLocation.cameraPosition;
		Vector3 targetCamRotation = new Vector3( newLocation.cameraHorizontalRotation, 0f, 0f );
		Vector3 targetCamPivotRotation = new Vector3( 0f, newLocation.cameraVerticalRotation, 0f );

		// Keeps the current x, so the camera moves only in y and z; at x = 3 it stays at 3.
		if( keepCameraHorizontalPosition )
			targetCamPosition.x = cameraTransform.localPosition.x;

		cameraTransform.DOLocalMove( targetCamPosition, transitionDuration ).SetDelay(transitionDelay).OnComplete( OnLocationChangeTransitionEnded ).SetEase(Ease.InOutQuad);
		cameraTransform.DOLocalRotate( targetCamRotation, transitionDuration ).SetDelay(transitionDelay).SetEase(Ease.InOutQuad);

		if (actualLocation.rotatePivotOnLocationChange) {
			cameraPivot.DOLocalRotate (targetCamPivotRotation, transitionDuration).SetDelay(transitionDelay).SetEase (Ease.InOutQuad);
		}

		characterSelectionDock.slider.CloseDock( false );

		SetLocationLight();

		if( !GameManager.instance.appDefinition.isFullVersion ){
			GameUIManager.instance.ShowOrHideFullVersionAd();
		}

		SetLocationAmbianceSound();
	}

	public void SetActualLocation( LocationController newActualLocation ){
		actualLocation = newActualLocation;
	}

	public void AddLocation( LocationController locationToAdd ){
		locationControllers.Add( locationToAdd );
	}


	/// <summary>
	/// Ambient target is 0.87 with the curtain open and 0.5 with it closed.
	/// </summary>
	const float minLightIntensity = 0.5f;
	const float maxLightIntensity = 0.87f;

	float actualLightIntensity;

	public void SetLocationLight(){

		float newIntensity = maxLightIntensity;
		if( !actualLocation.isCurtainOpen ){ newIntensity = minLightIntensity; }

		actualLightIntensity = RenderSettings.ambientIntensity;

		// Tweens a copy of the current ambient intensity over 0.5 s; UpdateLightStep writes each
		// step to both the intensity and a grey ambient colour, e.g. 0.7 gives (0.7, 0.7, 0.7).
		DOTween.To(()=> actualLightIntensity, x=> actualLightIntensity = x, newIntensity, 0.5f ).OnUpdate( UpdateLightStep );
	}

	void UpdateLightStep(){
		RenderSettings.ambientIntensity = actualLightIntensity;
		RenderSettings.ambientLight = new Color( actualLightIntensity, actualLightIntensity, actualLightIntensity );
	}

	/// <summary>
	/// The layout pass runs after three end-of-frame waits and only toggles locations registered by
	/// then.
	/// </summary>
	IEnumerator Start(){
		lastPlayingTimestamp = Time.time;
		actualLocation = startingLocation;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		OnLocationChangeTransitionEnded();
	}

	public void OnLocationChangeTransitionEnded(){
		for(int i=0; i<locationControllers.Count; i++){
			// A location stays active if it is current or in its visibleLocations; all others are
			// disabled, and each one receives OnLocationChangeEnd.
			bool keepLocationActive = false;

			if( locationControllers[i] == actualLocation ) keepLocationActive = true;

			foreach( LocationController controller in actualLocation.visibleLocations ){
				if( controller == locationControllers[i] ) keepLocationActive = true;
			}

			locationControllers[i].gameObject.SetActive( keepLocationActive );
			locationControllers[i].OnLocationChangeEnd();
		}

		isMovingToNewLocation = false;

		if( actualLocation.backLocationButton != null ){
			GameUIManager.instance.ShowBackLocationButton();
		}
		GameDelegate.instance.touchRaycaster.enabled = true;
		GameDelegate.instance.touchRaycaster2D.enabled = true;
		GameDelegate.instance.allowDrag = true;
	}


	void SetLocationAmbianceSound(){

		bool playAmbiance = false;

		// Ambiance fades to 0.4 over 1 s only for locations in outsideLocations, otherwise to
		// silence.
		for( int i=0; i<outsideLocations.Length; i++ ){
			if( actualLocation == outsideLocations[i] ){
				playAmbiance = true;
			}
		}

		if( playAmbiance )
			SceneSound.instance.ambianceSource.DOFade( 0.4f, 1f );
		else
			SceneSound.instance.ambianceSource.DOFade( 0f, 1f );
	}


	void SavePlayingTimeAnalytics( string locationName ){
		// Time since Start or the previous post; arriving at 2 s and leaving at 47 s posts 45.
		float deltaTime = Time.time - lastPlayingTimestamp;
		lastPlayingTimestamp = Time.time;

		GameManager.instance.analyticsKit.Post( "TimeSpentInRoom", new Dictionary<string, object>{
			{ "Location", locationName },
			{ "TimeSpent", deltaTime },
		});
	}
}
