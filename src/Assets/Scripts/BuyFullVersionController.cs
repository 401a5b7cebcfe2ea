/*
 * Drives the buy-full-version screen, which has four parts: a pulsing particle image, a screenshot
 * carousel, a dimmed background that pauses the game, and a purchase button behind a parental
 * gate. EmitParticle starts color and scale tweens, and the scale tween calls EmitParticle again
 * when it completes, so the pulse repeats until OnDisable kills it. The screenshots are the
 * children of screenshotsGroup. MoveScreenshot slides the group, and its completion runs
 * ShowScreenshot, which recentres the group and leaves only the target child active.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using ZenraNia;
using UnityEngine.UI;

public class BuyFullVersionController : MonoBehaviour 
{
    public Image Background;
    public Image ParticleImage;

    public RectTransform ParticleTransform;

    public Color Color1 = Color.yellow;
    public Color Color2 = Color.green;
    public Color Color3 = Color.cyan;
    public Color Color4 = Color.magenta;
    public Color Color5 = Color.red;

    [Space(12.0f)]
    [Header("Screenshots Group")]
    public Transform screenshotsGroup;

    private Tweener fadeTweener;

    private Tweener color1Tweener;
    private Tweener color2Tweener;
    private Tweener color3Tweener;
    private Tweener color4Tweener;
    private Tweener color5Tweener;
    private Tweener scaleTweener;

    /// <summary>
    /// Index of the child of screenshotsGroup currently shown; it is set only by ShowScreenshot.
    /// </summary>
    private int actualScreenshot;

    /// <summary>
    /// Stays true from the start of a slide until its completion runs ShowScreenshot, so taps
    /// during a slide are dropped.
    /// </summary>
    private bool isMovingScreenshot;

    void OnEnable()
    {
        EmitParticle();
    }

    void OnDisable()
    {
        ResetTweener();
    }

    private void EmitParticle()
    {
        // Kills any running cycle so restarts don't stack tweens, and resets the scale to (1,
        // 0.74, 1) as each pulse's start.
        ResetTweener();

        // Color1 is applied instantly, then 0.4 s fades to the next colors start at 0.4, 0.6, 0.8
        // and 1.0 s, so they overlap and the last ends at 1.4 s.
        color1Tweener = ParticleImage.DOColor(Color1, 0.0f);
        color2Tweener = ParticleImage.DOColor(Color2, 0.4f).SetDelay(0.4f);
        color3Tweener = ParticleImage.DOColor(Color3, 0.4f).SetDelay(0.6f);
        color4Tweener = ParticleImage.DOColor(Color4, 0.4f).SetDelay(0.8f);
        color5Tweener = ParticleImage.DOColor(Color5, 0.4f).SetDelay(1.0f);
        // Completing the scale tween calls EmitParticle again, which makes the pulse loop.
        scaleTweener = ParticleTransform.DOScale(new Vector3(1.35f, 1.5f, 1.0f), 1.5f).SetEase(Ease.OutQuint).OnComplete(EmitParticle);
    }

    private void ResetTweener()
    {
        if (color1Tweener != null)
            color1Tweener.Kill();

        if (color2Tweener != null)
            color2Tweener.Kill();

        if (color3Tweener != null)
            color3Tweener.Kill();

        if (color4Tweener != null)
            color4Tweener.Kill();

        if (color5Tweener != null)
            color5Tweener.Kill();

        if (scaleTweener != null)
            scaleTweener.Kill();

        ParticleTransform.localScale = new Vector3(1.0f, 0.74f, 1.0f);
    }

    // Shows the Screenshot in the index. Used for clean start (without transition)
    public void ShowScreenshot(int numScreenshot)
    {
        isMovingScreenshot = false;
        actualScreenshot = numScreenshot;

        for (int i = 0; i < screenshotsGroup.childCount; i++)
        {
            screenshotsGroup.GetChild(i).localPosition = Vector3.zero;
            screenshotsGroup.localPosition = Vector3.zero;

            // Only the child at numScreenshot stays active; an out-of-range index leaves every
            // child hidden.
            screenshotsGroup.GetChild(i).gameObject.SetActive(i == numScreenshot);
        }
    }

    //MoveScreenshot to the Direction, 1 -> Right, -1 -> Left
    public void MoveScreenshot(int direction)
    {
        if (isMovingScreenshot)
        {
            return;
        }

        isMovingScreenshot = true;

        int newScreenshot = actualScreenshot + direction;

        // Wraps around: with 4 screenshots, moving right from 3 gives 0 and moving left from 0
        // gives 3.
        if (newScreenshot >= screenshotsGroup.childCount)
        {
            newScreenshot = 0;
        }
        else if (newScreenshot < 0)
        {
            newScreenshot = screenshotsGroup.childCount - 1;
        }

        Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.ChangeRoom);

        // The incoming screenshot is placed 1560 units toward the side it comes from, and the
        // group then slides the same distance the other way to centre it.
        screenshotsGroup.GetChild(newScreenshot).localPosition = new Vector3(1560 * direction, 0, 0);
        screenshotsGroup.GetChild(newScreenshot).gameObject.SetActive(true);

        screenshotsGroup.DOLocalMoveX(1560 * -direction, 0.5f, false).SetEase(Ease.OutQuint).OnComplete(() => {
            ShowScreenshot(newScreenshot);
        });
    }

    #region Buy Full Version
    public void OnBuyFullVersionTap()
    {
        // The purchase for the app's in-app id is requested only from the parental gate's
        // callback.
        Singleton<UIController>.instance.parentalGate.Show("Full Version", () => {
            Singleton<GameManager>.instance.storeKit.BuyProductID(Singleton<GameManager>.instance.appDefinition.inAppId);
        }); 
    }
    #endregion

    #region Animations
    public void ShowBuyFullVersionBackground()
    {
        if (fadeTweener != null)
            fadeTweener.Kill();

        Singleton<GameManager>.instance.SetGameState(GameState.Paused);
        Background.gameObject.SetActive(true);

        // Killing fadeTweener first stops a pending hide from deactivating the background after
        // this fade begins.
        fadeTweener = Background.DOFade(0.5f, 0.5f).SetDelay(0.8f).SetEase(Ease.InOutQuint);
    }

    public void HideBuyFullVersionBackground()
    {
        if (fadeTweener != null)
            fadeTweener.Kill();

        Singleton<GameManager>.instance.SetGameState(GameState.Playing);
        fadeTweener = Background.DOFade(0.0f, 0.2f).SetEase(Ease.OutQuint).OnComplete(() => {
            Background.gameObject.SetActive(false);
        });
    }
    #endregion
}
