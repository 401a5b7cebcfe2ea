/*
 * Shakes a shaker while it is touched: it flips upside down, then loops a two-bounce jump that
 * plays particles at each low point. On release it returns to rest and hides the particles.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SaltPepperTouchEvent : TouchEvent
{
	public ParticleSystem particles;
	public Transform vesselView;

	public override bool OnTouchStarted(PointerEventData eventData = null)
	{
		vesselView.DOKill();
		vesselView.DOLocalRotate(new Vector3(0f, 0f, 180f), 0.2f).OnComplete(StartJump);
		particles.gameObject.SetActive(true);

		return false;
	}

	public override bool OnTouchEnded(PointerEventData eventData = null)
	{
		// DOKill also cancels the pending StartJump tweens, which is what ends the shake loop.
		vesselView.DOKill();
		vesselView.DOLocalRotate(Vector3.zero, 0.2f);
		vesselView.DOLocalMove(Vector3.zero, 0.2f);
		particles.gameObject.SetActive(false);

		return false;
	}

	private void PlayParticles()
	{
		particles.Play();
	}

	/// <summary>
	/// One cycle lasts 0.8 s: up to 0.65, down to 0.5 with a tilt, up again, then down with the
	/// opposite tilt. The last rotation's completion calls StartJump again.
	/// </summary>
	private void StartJump()
	{
		vesselView.DOLocalMoveY(0.65f, 0.2f).SetEase(Ease.OutExpo);
		vesselView.DOLocalRotate(new Vector3(0f, 0f, 180f), 0.2f);

		vesselView.DOLocalMoveY(0.5f, 0.2f).SetEase(Ease.InExpo).SetDelay(0.2f)
			.OnComplete(PlayParticles);

		vesselView.DOLocalRotate(new Vector3(0f, -20f, 170f), 0.2f).SetDelay(0.2f);
		vesselView.DOLocalMoveY(0.65f, 0.2f).SetDelay(0.4f).SetEase(Ease.OutExpo);
		vesselView.DOLocalRotate(new Vector3(0f, 0f, 180f), 0.2f).SetDelay(0.4f);

		vesselView.DOLocalMoveY(0.5f, 0.2f).SetDelay(0.6f).SetEase(Ease.InExpo).OnComplete(PlayParticles);
		
		vesselView.DOLocalRotate(new Vector3(0f, 20f, 190f), 0.2f).SetDelay(0.6f).OnComplete(StartJump);
	}

	private void Start()
	{
		particles.gameObject.SetActive(false);
	}
}
