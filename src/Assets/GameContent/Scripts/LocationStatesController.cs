/*
 * Drives a top-right selector for three location states that collapses to a single icon and
 * expands on tap. Expand slides the group in, hides the icon, disables the collapsed tap detector
 * and schedules a collapse after three seconds; Collapse reverses this and re-enables that
 * detector once the icon has faded in. Picking a state forwards it to the current location's state
 * handler, marks that entry and moves the arrow, ignoring further picks for three seconds.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Core;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZenraNia;


public class LocationStatesController : MonoBehaviour {


	public Transform topRightAnchor;
	public Transform selectorGroup;

	[Space(12)][Header("Sprites")]
	public SpriteRenderer selectorIcon;
	public SpriteRenderer selectorIcon_1;
	public SpriteRenderer selectorIcon_2;
	public SpriteRenderer selectorIcon_3;

	[Space(12)][Header("Buttons")]
	public GameObject tapDetector;
	public GameObject tapDetector_1;
	public GameObject tapDetector_2;
	public GameObject tapDetector_3;

	[Space(12)]

	public Transform arrow;

	public int defaultSelected = 0;

	/// <summary>
	/// Pending auto-collapse; kept so each Expand can cancel the previous one and restart the
	/// countdown.
	/// </summary>
	Tween countDownToCollapseTween;

	const float timeToCollapse = 3f;

	float delta;

	bool isCollapsed = true;
	readonly Color alphaColor = new Color(1f, 1f, 1f, 0f);

	/// <summary>
	/// Tint for the chosen entry; the other two reset to plain white.
	/// </summary>
	readonly Color selectedColor = new Color( 0f, 0f, 0f, 0.2f );
	readonly Color unselectedColor = new Color( 1f, 1f, 1f, 1f );

	public void Hide(){
		Collapse ();
		transform.DOLocalMoveX (0.6f, 0.3f).SetEase (Ease.OutExpo);
	}

	public void Show(){
		transform.DOLocalMoveX( 0f, 0.3f ).SetDelay( 0.8f ).SetEase( Ease.OutQuint ).OnStart( Expand );
	}

	public void OnTap(){
		if( isCollapsed ) Expand();
	}

	bool allowTap = true;
	public void OnTapOnState( int stateNum ){
		if( !allowTap ) return;
		allowTap = false;

		// Re-enables picks after the same three seconds, even when the location has no state
		// handler.
		DOVirtual.DelayedCall (timeToCollapse, ()=> {
			RestoreTap();
		});

		if (SceneLocationController.instance.actualLocation.locationState != null) {
			GameManager.instance.soundKit.PlayClip (SceneSound.instance.ChangeRoom);
			SceneLocationController.instance.actualLocation.locationState.OnLocationStateChange (stateNum);
			setSelection (stateNum);
		}

	}

	void RestoreTap(){
		allowTap = true;
	}

	/// <summary>
	/// Every detector is re-enabled before disabling the chosen one, so the selected entry can't be
	/// tapped again; any value besides 0 or 1 selects the third entry.
	/// </summary>
	void setSelection( int stateNum ){
		
		tapDetector_1.SetActive(true);
		tapDetector_2.SetActive(true);
		tapDetector_3.SetActive(true);

		selectorIcon_1.color = unselectedColor;
		selectorIcon_2.color = unselectedColor;
		selectorIcon_3.color = unselectedColor;

		float targetX = 0f;

		if( stateNum == 0 ){
			tapDetector_1.SetActive(false);
			selectorIcon_1.color = selectedColor;
			targetX = tapDetector_1.transform.localPosition.x;

		} else if( stateNum == 1 ){
			tapDetector_2.SetActive(false);
			selectorIcon_2.color = selectedColor;
			targetX = tapDetector_2.transform.localPosition.x;

		} else{
			tapDetector_3.SetActive(false);
			selectorIcon_3.color = selectedColor;
			targetX = tapDetector_3.transform.localPosition.x;
		}

		arrow.DOLocalMoveX( targetX, 0.3f ).SetEase( Ease.OutExpo );

	}

	void Collapse(){

		isCollapsed = true;


		selectorGroup.DOLocalMoveX( 0.645f, .4f );
		// Touch comes back only after the fade ends, so a tap mid-collapse is not caught.
		selectorIcon.DOFade( 1f, 0.3f ).SetDelay( 0.1f ).OnComplete( ActivateTouch );

	}

	void Expand(){

		isCollapsed = false;


		ActivateTouch();

		selectorGroup.DOLocalMoveX( 0f, .4f ).SetEase( Ease.OutQuint );
		selectorIcon.DOFade( 0f, 0.3f ).SetEase( Ease.OutQuint );

		if (countDownToCollapseTween != null)
			countDownToCollapseTween.Kill ();

		countDownToCollapseTween = DOTween.Sequence().AppendInterval( timeToCollapse ).AppendCallback( Collapse );

	}

	void ActivateTouch(){
		tapDetector.SetActive( isCollapsed );
	}
	void Start () {

		// Places the anchor at the viewport's top-right corner, 5.5 units in front of the camera.
		topRightAnchor.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, 5.5f));


		selectorGroup.localPosition = new Vector3( 0.645f, 0f );

		isCollapsed = true;

		setSelection( defaultSelected );

		ActivateTouch();
	}
}
