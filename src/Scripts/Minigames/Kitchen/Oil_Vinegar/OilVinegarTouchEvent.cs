/*
 * While touched, the vessel tilts 45 degrees on Z and the pour particles show; on release it turns
 * to the drop rotation on Y and the particles hide.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class OilVinegarTouchEvent : TouchEvent
{
	public GameObject particles;
	public Transform vesselView;
	public float dropRotataion;

	public override bool OnTouchStarted(PointerEventData eventData = null)
	{
		// Killing running tweens first stops a start tween and an end tween from fighting.
		vesselView.DOKill();
		vesselView.localScale = Vector3.one;
		vesselView.DOLocalRotate(new Vector3(0f, 0f, 45f), 0.2f);
		particles.SetActive(true);

		return false;
	}

	public override bool OnTouchEnded(PointerEventData eventData = null)
	{
		vesselView.DOKill();
		vesselView.DOLocalRotate(new Vector3(0f, dropRotataion, 0f), 0.2f);
		particles.SetActive(false);

		return false;
	}

	private void Start()
	{
		particles.SetActive(false);
	}
}
