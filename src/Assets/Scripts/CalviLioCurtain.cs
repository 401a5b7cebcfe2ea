/*
 * A screen curtain, animated with DOTween, that covers the view during scene changes. Show turns,
 * scales and moves the curtain group into place and then fades in the star background and logo
 * before calling the caller's callback. Hide fades those images out, spins and enlarges the group,
 * and then deactivates it through AfterHide. isAnimating is set by Show and cleared only by
 * AfterHide, so a second Show is ignored until a full cycle ends. Each Show advances a static
 * color index shared by every instance, so successive curtains step through the eight tints.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CalviLioCurtain : MonoBehaviour
{
    public RectTransform curtainRootGroup;
    public Image starBackground;
    public Image logo;

    public Image[] partsToBeColored;

    bool isAnimating;
    static int colorIndex;

    /// <summary>
    /// Each row is an RGB triple in the 0–1 range, and the row count sets where ChangeColor wraps
    /// around.
    /// </summary>
    float[,] curtainColors = new float[8, 3] {  { 1.0f, 0.82f, 0.0f }, //Yellow
                                                { 1.0f, 0.529f, 0.196f }, //Orange
                                                { 0.980f, 0.255f, 0.196f }, //Red
                                                { 1.0f, 0.314f, 0.706f }, //Pink
                                                { 0.549f, 0.431f, 0.784f }, //Purple
                                                { 0.0f, 0.784f, 1.0f}, //Blue
                                                { 0.196f, 0.882f, 0.784f}, //Turquoise
                                                { 0.745f, 0.871f, 0.275f}, //Green
                                          };

    public void Show(System.Action afterShow)
    {
        // A call made mid-cycle returns without calling afterShow, so that caller's callback never
        // runs.
        if (isAnimating) return;

        // The tint changes while the curtain is still hidden, so the new color is already applied
        // when it appears.
        ChangeColor(false);
        curtainRootGroup.gameObject.SetActive(true);
        
        isAnimating = true;

        curtainRootGroup.DOLocalRotate(Vector3.zero, 0.6f, RotateMode.Fast).SetEase(Ease.OutExpo);
        curtainRootGroup.DOScale(Vector3.one, 0.6f).SetEase(Ease.OutExpo);
        curtainRootGroup.DOLocalMove(new Vector3(0, 86.0f, 0), 0.6f, false).SetEase(Ease.OutExpo);
        starBackground.DOFade(1.0f, 0.2f).SetEase(Ease.InQuint).SetDelay(0.5f);
        // afterShow runs after the logo fade ends, about 0.7 s after the call (0.5 s delay plus
        // 0.2 s), and it is invoked directly, so it must not be null.
        logo.DOFade(1.0f, 0.2f).SetEase(Ease.InQuint).SetDelay(0.5f).OnComplete(()=>{afterShow();});
    }

    /// <summary>
    /// Hide does not check isAnimating; it runs whether or not Show was called first.
    /// </summary>
    public void Hide(AsyncOperation sceneLoader = null)
    {
       
        starBackground.DOFade(0, 0.2f).SetEase(Ease.InQuint);
        logo.DOFade(0, 0.2f).SetEase(Ease.InQuint);
        
        float scaleValue = 20.0f;

        // Portrait screens (taller than wide) use a final scale of 28 instead of 20.
        if (Screen.height>Screen.width)
            scaleValue = 28.0f;

        // The 0.2 s delay starts the group tweens only after the two 0.2 s fades have finished.
        curtainRootGroup.DOLocalRotate(new Vector3(0, 0, 90), 0.1f, RotateMode.Fast).SetEase(Ease.InQuint).SetDelay(0.2f);
        curtainRootGroup.DOScale(new Vector3 (scaleValue, scaleValue, 1.0f), 0.1f).SetEase(Ease.InQuint).SetDelay(0.2f);
        curtainRootGroup.DOLocalMove(Vector3.zero, 0.1f, false).SetEase(Ease.InQuint).SetDelay(0.2f).OnComplete(AfterHide);

        // Activation of the pending scene is released as the hide begins, matching GameManager,
        // which loads with activation held back.
        if (sceneLoader != null) {
            sceneLoader.allowSceneActivation = true;
        }
    }
    public void HideWithDelay()
    {
        DelayedHide(0.1f);
    }

    /// <summary>
    /// The interval runs first and the callback then calls Hide with no loader, so no scene
    /// activation is released.
    /// </summary>
    void DelayedHide(float waitTime) {
        DOTween.Sequence()
            .AppendInterval(waitTime)
            .AppendCallback(()=>{ Hide(); });
    }
    /// <summary>
    /// This is the only place isAnimating becomes false, so Show stays blocked until a Hide tween
    /// completes.
    /// </summary>
    void AfterHide()
    {
        curtainRootGroup.gameObject.SetActive(false);
        isAnimating = false;
    }

    /// <summary>
    /// Sets the same pose that Show tweens toward, with both images fully opaque.
    /// </summary>
    void SetStartPosition()
    {
        curtainRootGroup.rotation = Quaternion.AngleAxis(0, Vector3.forward);
        curtainRootGroup.localScale = new Vector2(1.0f, 1.0f);
        curtainRootGroup.localPosition = new Vector3(0, 86.0f, 0);
        starBackground.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        logo.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    void ChangeColor(bool isFirstTime)
    {
        // On the first call the index is left as it is, so a fresh run starts at row 0.
        if (!isFirstTime)
        {
            colorIndex++;
        }

        // Wraps after the last row: for example, an index of 8 in an 8-row table becomes 0.
        if (colorIndex >= curtainColors.GetLength(0))
            colorIndex = 0;

        foreach (Image image in partsToBeColored)
        {
            image.color = new Color(curtainColors[colorIndex,0],curtainColors[colorIndex, 1],curtainColors[colorIndex, 2]);
        }
    }

    /// <summary>
    /// The scene opens with the curtain active, fully opaque and in its shown pose, so it stays
    /// covered until a Hide call reveals it.
    /// </summary>
    void Start()
    {
        curtainRootGroup.localPosition = Vector3.zero;
        curtainRootGroup.gameObject.SetActive(true);
        SetStartPosition();
        ChangeColor(true);
    }
}
