/*
 * Each time the button is enabled, its sprite fades in from transparent over 0.5 s. Every frame it
 * bobs up and down on a sine wave around its starting height, and a tap forwards to the game UI
 * manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZenraNia;
using DG.Tweening;

public class BackLocationButtonTap : MonoBehaviour, IPointerClickHandler
{
    public SpriteRenderer buttonImage;

    private float initPosY;

    public float amplitudeY = 0.02f;
    public float speedY = 4f;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        Singleton<GameUIManager>.instance.OnTapOnBackToPlazaButton();
    }

    private void OnEnable()
    {
        var color = buttonImage.color;
        color.a = 0;

        buttonImage.color = color;

        buttonImage.DOFade(1, 0.5f).SetEase(Ease.OutQuad);
    }

    private void Start()
    {
        initPosY = transform.localPosition.y;
    }

    private void Update()
    {
        // With the defaults, y swings 0.02 either side of the start, with a period of 2π / 4 ≈
        // 1.57 s.
        float newY = initPosY + amplitudeY * Mathf.Sin(speedY * Time.time);

        // x and z are reset to 0 on every frame.
        transform.localPosition = new Vector3(0, newY, 0);
    }
}
