/*
 * Animates the title screen. Show resets every element to hidden, then tweens them in on staggered
 * delays. Update drives idle motion every frame, overwriting the play button's scale, the logo's
 * rotation and SunnyTransform's position.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

public class GameTitleController : MonoBehaviour
{
	public RectTransform SunnyTransform;
	public RectTransform SchoolTransform;
	public RectTransform BackgroundTransform;
	public RectTransform StoriesTransform;
	public Image StoriesImage;
	public RectTransform ButtonPlayTransform;
	public Image ButtonPlayImage;

	private Tween timerAnimation;

	public void Show()
	{
		// Resets first so that repeat calls replay the full entrance.
		ResetAll();
		gameObject.SetActive(true);

		SunnyTransform.DOScale(new Vector3(1, 1, 1), 0.4f).SetDelay(0.2f).SetEase(Ease.OutBack);
		SchoolTransform.DOScale(new Vector3(1, 1, 1), 0.5f).SetDelay(0.1f).SetEase(Ease.OutBack);
		BackgroundTransform.DOScale(new Vector3(1, 1, 1), 0.5f).SetDelay(0.1f).SetEase(Ease.OutBack);

		//stories logo
		StoriesTransform.DOScale(new Vector3(1, 1, 1), 0.3f).SetDelay(0.5f).SetEase(Ease.OutQuad);
		// Hops the logo to y -104 with a jump height of 20, in parallel with its scale-up.
		StoriesTransform.DOLocalJump(new Vector3(0.0f, -104, 0), 20, 1, 0.4f).SetDelay(0.5f).SetEase(Ease.OutQuad);

		StoriesImage.DOFade(1, 0.3f).SetDelay(0.5f).SetEase(Ease.OutQuad);

		//play button
		ButtonPlayImage.DOFade(1, 0.5f).SetDelay(0.8f).SetEase(Ease.OutQuad);
	}
	private void ResetAll()
	{
		SunnyTransform.localScale = Vector3.zero;
		SchoolTransform.localScale = Vector3.zero;
		BackgroundTransform.localScale = Vector3.zero;

		Color sColor = StoriesImage.color;
		sColor.a = 0;
		StoriesImage.color = sColor;
		StoriesTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

		Color pColor = ButtonPlayImage.color;
		pColor.a = 0;
		ButtonPlayImage.color = pColor;
	}
	void Update()
	{
		//play button
		float ellipsisBigger = 1 + 0.02f * Mathf.Cos(8 * Time.time);
		// The axes move in opposite phase, so the button squashes and stretches at a roughly
		// constant size.
		float ellipsisSmaller = 1 - 0.02f * Mathf.Cos(8 * Time.time);

		ButtonPlayTransform.localScale = new Vector3(ellipsisBigger, ellipsisSmaller, 1);

		//stories logo
		float angle = 2f * Mathf.Sin(3 * Time.time);
		StoriesTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));

		//sunny
		float yAmp = 200f + 6f * Mathf.Cos(1.5f * Time.time);
		SunnyTransform.localPosition = new Vector3(0, yAmp, 0);
	}
}
