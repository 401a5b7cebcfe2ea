using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using ZenraNia;


/// <summary>
/// Handles the Interactable Group GameObjects behaviour
/// </summary>
public class Interactable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
	public InteractableType interactableType;

	[Space (12f)]
	[Header ("Transform Values On Drag")]
	public Vector3 scaleOnDrag = Vector3.one;
	public Vector3 rotationOnDrag = Vector3.zero;
	public Vector3 deltaOnDrag = Vector3.zero;

	[Space (12f)]
	[Header ("Transform Values On Drop")]
	public Vector3 scaleOnDrop = Vector3.one;
	public Vector3 rotationOnDrop = Vector3.zero;

	[Space (12f)]
	[Header ("Interaction AudioClips")]
	public AudioClip onDragClip;
	public AudioClip onDropClip;

	/// <summary>
	/// Shared by every Interactable. The first Awake creates it, and it sits on the surface
	/// collider only while dragging.
	/// </summary>
	private static PhysicMaterial draggingMaterial;

	// Layer mask of the reaction layer, used to raycast for Receivers
	private const int layerMaskForReceiversRaycast = 1 << reactionLayer;

	// When Interactable is being dragged, it's position is interpolated towards the
	// drag destination as if it had a lot of rigidbody.velocity
	private const float velocityStrength = 20f;

	/// <summary>
	/// Receivers hit by the last sphere cast in OnDrag, sorted nearest first. FixedUpdate and
	/// OnEndDrag walk this same list.
	/// </summary>
	private List<ReceiverReaction> receiverReactions = new List<ReceiverReaction>();
	private TouchEvent[] touchReactions;
	private Tweener scaleTween;
	private Tweener rotationTween;
	private Tweener movementTween;

	private Vector3 draggingVelocity = Vector3.zero;
	private Vector3 touchScreenPosition = Vector3.zero;

	private Ray rayForReceivers;
	/// <summary>
	/// SphereCastNonAlloc keeps at most 10 hits and drops the rest.
	/// </summary>
	private RaycastHit[] newRaycastHits = new RaycastHit[10];
	/// <summary>
	/// Never written, so every entry has a null collider. It is copied over newRaycastHits before
	/// each cast so hits from the previous drag event don't count.
	/// </summary>
	private RaycastHit[] emptyRaycastHits = new RaycastHit[10];

	private PhysicMaterial originalSurfaceMaterial;

	// Number of frames that Interactable's rigidbody will update it's position when
	// it's not being dragged, this prevents some Interactables from getting stuck
	// in the same position after drop
	private int rigidbodyFrameCount = 0;

	/// <summary>
	/// Drag events since OnBeginDrag. FixedUpdate waits until this exceeds 1, and OnEndDrag treats
	/// fewer than 5 as a drop without momentum.
	/// </summary>
	private int frameCount = 0;
	// Touch and reaction LayerMasks to set Interactable layers
	private const int touchLayer = 8;
	/// <summary>
	/// Also feeds layerMaskForReceiversRaycast: 1 &lt;&lt; 13 = 8192.
	/// </summary>
	private const int reactionLayer = 13;

	private ReceiverReaction reactionWithFocus;

	public Rigidbody interactableRigidbody { private set; get; }
	public Collider surfaceCollider { private set; get; }
	public Collider betweenInteractablesCollider { private set; get; }
	public BetweenInteractablesTrigger betweenInteractablesTrigger { private set; get; }

	public GameObject view { private set; get; }
	public GameObject touchDetector { private set; get; }

	// Interactable properties
	public WearableProperty wearable { private set; get; }
	public StorableProperty storable { private set; get; }
	public OutfitProperty outfit { private set; get; }
	public CharacterInteraction[] characterInteractions { private set; get; }
	public DisposableProperty disposable { private set; get; }
	public EdibleProperty edible { private set; get; }
	public DrinkableProperty drinkable { private set; get; }
	public CharacterProperty character { private set; get; }

	public bool isDragging { private set; get; }
	public bool isBusy { private set; get; }

	public int oldLayer { private set; get; }
	public int onTopLayer { private set; get; }


	/// <summary>
	/// Applies newLayer to obj and its descendants, but skips objects on the touch or reaction
	/// layers. For a child that has its own Interactable, the child itself is left alone and only
	/// its view is recursed into.
	/// </summary>
	public static void SetViewLayer (GameObject obj, int newLayer)
	{
		if (obj.layer != touchLayer && obj.layer != reactionLayer) { // don't change the layer of touch or reaction child gameobjects
			obj.layer = newLayer;
		}

		for (int i = 0; i < obj.transform.childCount; i++) {
			Interactable interactable = obj.transform.GetChild (i).GetComponent<Interactable> ();
			if (interactable != null) { // If obj has an interactable component, then the recursive will stop here
				SetViewLayer (interactable.view, newLayer);
			} else {
				if (obj.transform.GetChild (i).gameObject.layer != touchLayer &&
				    obj.transform.GetChild (i).gameObject.layer != reactionLayer) { // don't change the layer of touch or reaction child gameobjects
					obj.transform.GetChild (i).gameObject.layer = newLayer;
				}

				SetViewLayer (obj.transform.GetChild (i).gameObject, newLayer);
			}
		}
	}

	/// <summary>
	/// Order matters: the end-drag handler must run while pointerPress still refers to the old
	/// object. Only then is the pointer redirected, so one touch can pass from one object to
	/// another mid-drag.
	/// </summary>
	public static void TransferTouch (PointerEventData eventData, GameObject newTouchObject)
	{
		ExecuteEvents.Execute (eventData.pointerPress, eventData, ExecuteEvents.endDragHandler);

		eventData.pointerDrag = newTouchObject;
		eventData.pointerPress = newTouchObject;

		ExecuteEvents.Execute (newTouchObject, eventData, ExecuteEvents.beginDragHandler);
	}


	#region OnTouch/OnClick/Drag interface implementations


	/// <summary>
	/// Called when Interactable is touched and released. If isBusy is true, it doesn't call
	/// any TouchReaction .OnTap function.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	void IPointerClickHandler.OnPointerClick (PointerEventData eventData)
	{
		if (isBusy)
			return;

		// touchReactions is sorted by reactionPriority in Start. The first reaction that returns
		// true consumes the tap.
		foreach (TouchEvent touchEvent in touchReactions) {
			if (touchEvent.OnTap (eventData)) { // break if touchReaction return true
				break;
			}
		}
	}

	/// <summary>
	/// Called when Interactable starts being dragged. If isBusy is true, it doesn't call
	/// any TouchReaction .OnBeginDrag function.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	void IBeginDragHandler.OnBeginDrag (PointerEventData eventData)
	{
		// Don't drag if Interactable is busy
		if (isBusy)
			return;


		// A drag begun while busy never reaches this line, so isDragging stays false and OnDrag
		// and OnEndDrag ignore that whole touch.
		isDragging = true;
		reactionWithFocus = null;
		draggingVelocity = Vector3.zero;
		touchScreenPosition = Vector3.zero;

		// OnEndDrag puts the view back on oldLayer.
		SetViewLayer (view, onTopLayer);
		// Zero friction and bounce while dragged. The saved originalSurfaceMaterial is restored on
		// drop.
		surfaceCollider.material = draggingMaterial;

		// Disable Interactable location triggers
		betweenInteractablesCollider.enabled = false;

		// With gravity off, only the velocity set in FixedUpdate moves the body.
		interactableRigidbody.useGravity = false;
		interactableRigidbody.angularVelocity = Vector3.zero;

		LookAtCamera ();

		// Play onDragClip or default SceneSound clip
		if (onDragClip != null) {
			GameManager.instance.soundKit.PlayClip (onDragClip, SoundKitChannel.SFX_CHANNEL);
		} else {
			GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnDrag, SoundKitChannel.SFX_CHANNEL);
		}


		// Receivers from an earlier drag are dropped here without getting OnDragExit.
		receiverReactions.Clear ();
		frameCount = 0;

		// Iterate and break through touchReactions until OnTouchStarted returns true
		foreach (TouchEvent touchEvent in touchReactions) {
			if (touchEvent.OnTouchStarted (eventData)) {
				break;
			}
		}

		// Drop tweens still running would fight the drag tweens over the same properties.
		KillDragAndDropTweeners ();

		// Tween Scale, Rotation and Movement to the defined values according to drag position
		scaleTween = view.transform.DOScale (scaleOnDrag, 0.2f)
			.SetEase (Ease.OutQuad);
		rotationTween = view.transform.DOLocalRotate (rotationOnDrag, 0.2f)
			.SetEase (Ease.OutQuad);
		movementTween = view.transform.DOLocalMove (Vector3.zero, 0.2f)
			.SetEase (Ease.OutQuad);
	}

	/// <summary>
	/// Calls Unity's Physics.SphereCastNonAlloc function to detect Receivers with touchScreenPosition
	/// If Interactable is not busy and actually isDragging, it also calls every touchReactions
	/// .OnDrag function.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	void IDragHandler.OnDrag (PointerEventData eventData)
	{
		// If SetBusy(true) is called mid-drag, isDragging stays true and FixedUpdate keeps
		// steering toward the last touch position.
		if (isBusy) {
			return;
		}

		if (!isDragging) {
			return;
		}

		// Ends the drag as a normal drop, with sounds, receivers and tweens.
		if (!GameDelegate.instance.allowDrag) {
			CancelDrag (eventData);
			return;
		}


		// The offset is 6% of screen height, e.g. +115.2 px on a 1920 px tall screen.
		touchScreenPosition = eventData.position;
		// When touching the screen we use the middle of the device to control interactables,
		// so we increase the y position the raycast to get an accurate result
		touchScreenPosition.y += Screen.height * 0.06f;

		// SphereCastNonAlloc writes only the hits it finds, so older entries would otherwise
		// survive.
		for (int n = 0; n < newRaycastHits.Length; n++) {
			newRaycastHits[n] = emptyRaycastHits[n];
		}

		// Set Ray to position camera-Interactable and call Physics.SphereCastNonAlloc with
		// its Raycast array, then iterate the array to detect ReceiverReactions in reach
		rayForReceivers.origin = Camera.main.transform.position;
		// Aims at the surface collider centre, not at the touch point. The cast length reuses
		// velocityStrength (20 units).
		rayForReceivers.direction = (surfaceCollider.bounds.center - Camera.main.transform.position).normalized;

		// The hit count is ignored. Unused slots are recognised by their null collider.
		Physics.SphereCastNonAlloc (rayForReceivers, 0.3f, newRaycastHits, velocityStrength, layerMaskForReceiversRaycast);


		// Remove ReceiverReaction if it's not raycast this frame
		foreach (ReceiverReaction reaction in receiverReactions) {
			// Receivers no longer hit lose their target before the list is rebuilt.
			bool contains = false;

			for (int n = 0; n < newRaycastHits.Length; n++) {
				if (newRaycastHits [n].collider != null && reaction == newRaycastHits [n].collider.GetComponent<ReceiverReaction> ()) {
					contains = true;
				}
			}

			if (!contains) {
				reaction.OnDragExit (this);
				reaction.SetInteractableToReact (null);
			}
		}

		receiverReactions.Clear ();

		// Add ReceiverReaction to list if it's new in reach (raycast returns collider)
		for (int n = 0; n < newRaycastHits.Length; n++) {
			// Skips hits whose collider's parent is this Interactable, so it never reacts with
			// itself.
			if (newRaycastHits [n].collider != null && newRaycastHits [n].collider.transform.parent.gameObject != gameObject) {
				
				ReceiverReaction reaction = newRaycastHits [n].collider.GetComponent<ReceiverReaction> ();
				receiverReactions.Add (reaction);
			}
		}
		// Sort receiverReactions list to check distances with the interactable center
		receiverReactions.Sort ((ReceiverReaction reaction1, ReceiverReaction reaction2) => {
			// Nearest first, measured from the surface collider centre to each receiver's
			// transform.
			return Vector3.Distance (surfaceCollider.bounds.center, reaction1.transform.position)
				.CompareTo (Vector3.Distance (surfaceCollider.bounds.center, reaction2.transform.position));
		});

		// Iterate receiverReactions list and set the closest one as InteractableToReact
		foreach (ReceiverReaction reaction in receiverReactions) {
			// Every receiver that passes its conditions gets this Interactable, not just the
			// closest.
			if (reaction.CheckReactionConditions (this)) {
				reaction.SetInteractableToReact (this);
			}
		}

		// Iterate and break through touchReactions until OnDrag returns true
		foreach (TouchEvent touchEvent in touchReactions) {
			if (touchEvent.OnDrag (eventData)) {
				break;
			}
		}

		frameCount++;
	}

	/// <summary>
	/// Called when Interactable is released from being dragged, returns Interactable to the
	/// initial state. If isBusy is true, it doesn't call
	/// any TouchReaction .OnEndDrag function.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	void IEndDragHandler.OnEndDrag (PointerEventData eventData)
	{
		// Don't drag if Interactable is busy or is not being dragged
		if (isBusy)
			return;
		// CancelDrag also ends up here.
		if (!isDragging)
			return;

		// Cleared first so FixedUpdate stops steering and a repeated CancelDrag returns early.
		isDragging = false;

		SetViewLayer (view, oldLayer);
		surfaceCollider.material = originalSurfaceMaterial;

		// Get Interactable location triggers
		betweenInteractablesCollider.enabled = true;

		// Iterate and break through touchReactions until OnTouchWillEnd returns true
		foreach (TouchEvent touchEvent in touchReactions) {
			// OnTouchWillEnd and OnTouchEnded receive null instead of eventData.
			if (touchEvent.OnTouchWillEnd (null)) {
				break;
			}
		}

		// If Interactable was hitting Interactable Location Trigger, adds force in the opposite direction
		if (betweenInteractablesTrigger.isTouchingOtherInteractableTrigger) {
			// One unit of force away from the camera, using the default ForceMode.Force.
			interactableRigidbody.AddForce (-Camera.main.transform.forward);
		}


		interactableRigidbody.useGravity = true;

		// Play onDropClip or default SceneSound clip
		if (onDropClip != null) {
			GameManager.instance.soundKit.PlayClip (onDropClip, SoundKitChannel.SFX_CHANNEL);
		} else {
			GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnDrop, SoundKitChannel.SFX_CHANNEL);
		}

		//by the 5th frame, the draggingVelocity is full speed
		if (frameCount < 5) {
			// Fewer than 5 drag events: the body stops dead.
			interactableRigidbody.velocity = Vector3.zero;
		} else if (reactionWithFocus == null) {
			// Otherwise keeps 5% of the drag velocity plus 2 along forward. For example, (0,0,40)
			// becomes (0,0,2) + forward*2.
			interactableRigidbody.velocity =   (interactableRigidbody.velocity * 0.05f) + (transform.forward*2f);
		}

		{
			// Only the first receiver whose OnDropOver returns true counts. Receivers that refuse,
			// and all later ones, get OnDragExit instead.
			bool dropHasReaction = false;

			// Iterate through receiverReactions and call OnDropOver for each,
			// then reset interactableToReact
			foreach (ReceiverReaction reaction in receiverReactions) {
				// Just drop once (unless there are different receivers), if one returns true, set flag
				if (!dropHasReaction && reaction.OnDropOver (this)) {
					dropHasReaction = true;
				} else {
					reaction.OnDragExit (this);
				}

				// Cleared for every receiver, whether it accepted the drop or not.
				reaction.SetInteractableToReact (null);
			}

			// Iterate and break through touchReactions until OnTouchEnded returns true
			foreach (TouchEvent touchEvent in touchReactions) {
				if (touchEvent.OnTouchEnded (null)) {
					break;
				}
			}

			KillDragAndDropTweeners ();

			// Tween Scale, Rotation and Movement to the defined values according to drop position
			if (!isBusy) {
				// If a drop reaction called SetBusy(true), the drop tweens are skipped.
				scaleTween = view.transform.DOScale (scaleOnDrop, 0.2f)
					.SetEase (Ease.OutQuad);
				rotationTween = view.transform.DOLocalRotate (rotationOnDrop, 0.2f)
					.SetEase (Ease.OutQuad);
				movementTween = view.transform.DOLocalMove (Vector3.zero, 0.2f)
					.SetEase (Ease.OutQuad);
			}

			reactionWithFocus = null;
			draggingVelocity = Vector3.zero;
			touchScreenPosition = Vector3.zero;
			// Restarts the count, so the first WakeUp comes 30 physics steps after the drop.
			rigidbodyFrameCount = 0;
		}
	}

	#endregion


	/// <summary>
	/// Gets the destination position according to touchScreenPosition, for it, casts a ray from
	/// the camera through the touch screen position to the Interactable distance.
	/// Checks the position distance to screen edge, it calls OnInteractableIsOnScreenEdge or 
	/// OnInteractableExitFromScreenEdge, and also calls LookAtCamera to set the Interactable looking
	/// at the fixed camera position.
	/// Clamps Interactable z position between 8 and 11.5.
	/// </summary>
	/// <returns>Destination position.</returns>
	public Vector3 GetDragDestination ()
	{
		// The ray distance is taken from a point 7 units above the Interactable.
		float distance = Vector3.Distance (new Vector3 (
			transform.position.x,
			transform.position.y + 7,
			transform.position.z), Camera.main.transform.position);
		Ray ray = Camera.main.ScreenPointToRay (touchScreenPosition);

		Vector3 position = ray.GetPoint (distance);

		Vector3 screenPoint = Camera.main.WorldToScreenPoint (position);

		// Detects when Interactable is being dragged to screen edges, call
		// OnInteractableIsOnScreenEdge or OnInteractableExitFromScreenEdge
		// and calls LookAtCamera function to rotate Interactable looking at camera position
		float minWidth = Screen.width * 0.1f;
		// The edge band is outside 10%–90% of screen width, e.g. 108 and 972 px on a 1080 px wide
		// screen. Entering it asks navigation to move -1 (left) or +1 (right).
		float maxWidth = Screen.width * 0.9f;
		float minZ = 8;
		float maxZ = 11.5f;
		if (screenPoint.x < minWidth) {
			screenPoint.x = minWidth;
			SceneLocationController.instance.actualLocation.locationNavigation.OnInteractableIsOnScreenEdge (-1f);
			LookAtCamera ();
		} else if (screenPoint.x > maxWidth) {
			screenPoint.x = maxWidth;
			SceneLocationController.instance.actualLocation.locationNavigation.OnInteractableIsOnScreenEdge (1f);
			LookAtCamera ();
		} else {
			// Called on every step inside the band, not only on leaving the edge.
			SceneLocationController.instance.actualLocation.locationNavigation.OnInteractableExitFromScreenEdge ();
		}


		// y is limited to 0–90% of screen height. z is the distance from the camera, limited to
		// 8–11.5 units.
		screenPoint.y = Mathf.Clamp (screenPoint.y, 0, Screen.height * 0.9f);
		screenPoint.z = Mathf.Clamp (screenPoint.z, minZ, maxZ);

		position = Camera.main.ScreenToWorldPoint (screenPoint);

		// Added after clamping, so the result can fall outside the clamped range.
		return position + deltaOnDrag;
	}


	/// <summary>
	/// While busy, clicks and drag callbacks all return early.
	/// </summary>
	public void SetBusy (bool isBusy)
	{
		this.isBusy = isBusy;
	}

	/// <summary>
	/// Sets Interactable local euler angles and only rotate in the local y axis towards
	/// the SceneLocationController cameraPivot.
	/// </summary>
	public void LookAtCamera ()
	{
		// Keeps the current x and z rotation and copies only the cameraPivot's local yaw.
		Vector3 euler = transform.rotation.eulerAngles;

		euler.y = SceneLocationController.instance.cameraPivot.localRotation.eulerAngles.y;

		transform.rotation = Quaternion.Euler (euler);
	}


	// Kill all tweeners created by OnBeginDrag and OnEndDrag functions
	private void KillDragAndDropTweeners ()
	{
		if (scaleTween != null)
			scaleTween.Kill ();

		if (rotationTween != null)
			rotationTween.Kill ();

		if (movementTween != null)
			movementTween.Kill ();
	}


	private void OnGameStateChanged ()
	{
		if (GameManager.instance.gameState == GameState.GameTitle) {
			//on Game Title, cancel all drags
			CancelDrag (null);
		}
	}


	public void CancelDrag (PointerEventData eventData)
	{
		// Goes through OnEndDrag, so nothing happens while busy.
		if (isDragging)
			((IEndDragHandler)this).OnEndDrag (eventData);
	}

	// Get Interactable components and children references and set up the dragging material
	private void Awake ()
	{
		interactableRigidbody = GetComponent<Rigidbody> ();
		// Requires children named exactly as given. If one is missing, Find returns null and the
		// next call throws.
		surfaceCollider = transform.Find ("SurfaceCollider").GetComponent<Collider> ();
		betweenInteractablesCollider = transform.Find ("BetweenInteractablesCollider").GetComponent<Collider> ();
		betweenInteractablesTrigger = transform.Find ("BetweenInteractablesTrigger").GetComponent<BetweenInteractablesTrigger> ();
		view = transform.Find ("View").gameObject;
		wearable = GetComponent<WearableProperty> ();
		storable = GetComponent<StorableProperty> ();
		outfit = GetComponent<OutfitProperty> ();
		characterInteractions = GetComponents<CharacterInteraction> ();
		disposable = GetComponent<DisposableProperty> ();
		edible = GetComponent<EdibleProperty> ();
		drinkable = GetComponent<DrinkableProperty> ();
		character = GetComponent<CharacterProperty> ();

		//if we are a character, there is no TouchDetector hierarchy so we look for it on the bones
		Transform touchDetectorTransform = transform.Find ("TouchDetector");
		if (touchDetectorTransform == null)
			touchDetectorTransform = transform.Find ("View/Pivot_Hip/PhysicTouchDetectors/TouchDetector");
		touchDetector = touchDetectorTransform.gameObject;


		// Captured once. OnEndDrag always restores this value.
		oldLayer = view.layer;
		onTopLayer = 31;
		originalSurfaceMaterial = surfaceCollider.material;

		rayForReceivers = new Ray ();

		// Only the first Awake builds the material.
		if (draggingMaterial == null) {
			draggingMaterial = new PhysicMaterial ();

			draggingMaterial.dynamicFriction = 0;
			draggingMaterial.staticFriction = 0;
			draggingMaterial.bounciness = 0;

			// Minimum combine keeps friction at zero against any surface.
			draggingMaterial.frictionCombine = PhysicMaterialCombine.Minimum;
			draggingMaterial.bounceCombine = PhysicMaterialCombine.Average;
		}
	}

	void Start ()
	{
		// Get TouchEvents from InteractableProperty MonoBehaviour's and sort them
		touchReactions = GetComponentsInParent<TouchEvent> ();
		// Also collects TouchEvents on parent objects. Lower reactionPriority gets the first
		// chance.
		Array.Sort (touchReactions, (TouchEvent reaction1, TouchEvent reaction2) => {
			return reaction1.reactionPriority.CompareTo (reaction2.reactionPriority);
		});

		GameManager.instance.gameStateChanged += OnGameStateChanged;
	}

	void OnDestroy ()
	{
		GameManager.instance.gameStateChanged -= OnGameStateChanged;
	}

	// Interpolate Interactable position to the destination pos
	void FixedUpdate ()
	{
		// touchScreenPosition is zero until the first OnDrag, so steering only starts after the
		// second one.
		if (isDragging && frameCount > 1) {
			Vector3 dragDestination = GetDragDestination ();
			// Offset times 20, e.g. 0.1 units away gives 2 units/s.
			draggingVelocity = (dragDestination - transform.position) * velocityStrength;
			interactableRigidbody.velocity = draggingVelocity;

			bool dropHasReceiver = false;

			// Avoid triggering callback for different Receivers
			foreach (ReceiverReaction reaction in receiverReactions) {
				// Each receiver is told whether an earlier one in the list already captured the
				// drag.
				if (reaction.OnDragOver (this, dropHasReceiver)) {
					// Set dropHasReceiver to true to block the callback from being called for other Receivers in reach
					dropHasReceiver = true;
				}
			}
		} else if (!isDragging) {
			rigidbodyFrameCount++;
            
            //fixed update call is sometimes excused, if the frame rate is too low the fixedupdate might call only after 3 render cycle, so we can't rely on this to be called every time
			if (rigidbodyFrameCount % 30 == 0) { // Every 30 frames, update Rigidbody position
				// At Unity's default 0.02 s physics step, 30 steps is about 0.6 s.
				interactableRigidbody.WakeUp ();
			}
		}
	}
}
