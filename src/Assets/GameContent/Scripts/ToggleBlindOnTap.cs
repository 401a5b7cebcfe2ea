/*
 * Toggles a blind on each tap, animating its screen scale and bar position, then sets the current
 * location's isCurtainOpen and asks the scene controller to refresh the location light. isEnabled
 * starts false, so the first tap runs OpenBlind.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG.Tweening.Core;
using ZenraNia;

public class ToggleBlindOnTap : MonoBehaviour, IFeedbackAction {

	public Transform blindScreenView;
	public Transform blindBarView;

	bool isEnabled = false;

	public void CloseBlind(){
		// Killing running tweens lets a quick second tap reverse the motion from wherever it is.
		blindScreenView.DOKill();
		blindBarView.DOKill();

		blindScreenView.DOScaleY( 0.05f, 0.5f ).SetEase( Ease.OutExpo );
		blindBarView.DOLocalMoveY( -0.34f, 0.5f ).SetEase( Ease.OutExpo );

		isEnabled = false;
		SceneLocationController.instance.actualLocation.isCurtainOpen = true;
		SceneLocationController.instance.SetLocationLight();
	}

	public void OpenBlind(){
		blindScreenView.DOKill();
		blindBarView.DOKill();

		blindScreenView.DOScaleY( 1f, 0.5f ).SetEase( Ease.OutExpo );
		blindBarView.DOLocalMoveY( -2.5f, 0.5f ).SetEase( Ease.OutExpo );

		isEnabled = true;
		SceneLocationController.instance.actualLocation.isCurtainOpen = false;
		SceneLocationController.instance.SetLocationLight();
	}

	public void PlayFeedbackAction(PointerEventData eventData){
		isEnabled = !isEnabled;

		if( isEnabled){
			OpenBlind();
		} else{
			CloseBlind();
		}
	}
}
