/*
 * Animates a clock that ticks on its own and jumps between three preset times when tapped. Start
 * poses both hands at preset 0 and starts a self-repeating minute tick. Each tap advances
 * clockTime, squashes the clock, shows particles and a sound, then spins both hands to the new
 * preset. The spin's completion restarts the tick, so ticking and spinning on the minute hand
 * never overlap.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG.Tweening.Core;
using ZenraNia;

public class ClockFeedbackAction : MonoBehaviour, IFeedbackAction {

	public Transform clock;
	public Transform hourHand;
	public Transform minuteHand;

	/// <summary>
	/// Index of the current preset, cycling 0, 1, 2, 0 on each tap.
	/// </summary>
	int clockTime;

	Vector3 hourHandRotation0 = new Vector3( 0f, 0f, -290f );
	Vector3 minuteHandRotation0 = new Vector3( 0f, 0f, -1510f );

	Vector3 hourHandRotation1 = new Vector3( 0f, 0f, -90f );
	Vector3 minuteHandRotation1 = new Vector3( 0f, 0f, -1105f );

	Vector3 hourHandRotation2 = new Vector3( 0f, 0f, 30f );
	Vector3 minuteHandRotation2 = new Vector3( 0f, 0f, -1870f );

	public void PlayFeedbackAction(PointerEventData eventData){
		clockTime++;
		if( clockTime > 2 ) clockTime = 0;

		Vector3 screenPos = Camera.main.WorldToScreenPoint( transform.position );
		EffectsController.instance.ShowTapParticles( screenPos );

		clock.localScale = new Vector3( 1.2f, 0.8f, 1.2f );
		clock.DOScale( Vector3.one, 0.5f ).SetEase( Ease.OutElastic );

		MoveClockHands();

		GameManager.instance.soundKit.PlayClip( SceneSound.instance.ascendentPlops );
	}

	void MoveClockHands(){
		// Stops the running tick loop first so its tween does not fight the spin.
		minuteHand.DOKill();

		Vector3 hourHandTarget = hourHandRotation0;
		Vector3 minuteHandTarget = minuteHandRotation0;

		if( clockTime == 1 ){
			hourHandTarget = hourHandRotation1;
			minuteHandTarget = minuteHandRotation1;
		} else if( clockTime == 2 ){
			hourHandTarget = hourHandRotation2;
			minuteHandTarget = minuteHandRotation2;
		}

		hourHand.DOLocalRotate( hourHandTarget, 2f, RotateMode.FastBeyond360 ).SetEase( Ease.InOutQuad );
		minuteHand.DOLocalRotate( minuteHandTarget, 2f, RotateMode.FastBeyond360 ).SetEase( Ease.InOutQuad ).OnComplete( MoveClockMinutes );
	}

	void MoveClockMinutes(){
		minuteHand.DOKill();
		// eulerAngles comes back in the 0 to 360 range, so from preset 0's -1510 the hand reads
		// 290 and the next target is 284, one six-degree step back.
		Vector3 minuteHandTarget = minuteHand.localRotation.eulerAngles - new Vector3( 0f, 0f, 6f );
		minuteHand.DOLocalRotate( minuteHandTarget, 1f, RotateMode.FastBeyond360 ).SetEase( Ease.OutElastic ).OnComplete( MoveClockMinutes );
	}

	void Start(){
		clockTime = 0;
		hourHand.localRotation = Quaternion.Euler( hourHandRotation0 );
		minuteHand.localRotation = Quaternion.Euler( minuteHandRotation0 );

		MoveClockMinutes();
	}
}
