/*
 * Animates a court between three layouts, numbered 0 to 2, by folding away or raising the
 * basketball, volleyball and football parts with DOTween. A state change first hides the current
 * layout and switches actualState. One second later it shows the new layout, and two seconds after
 * that it clears isAnimating. Requests for the current state, or made during those three seconds,
 * are ignored. Servo sounds play as their tweens start, but only once the game has reached the
 * Playing state.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class LocationStateSportCourt : MonoBehaviour, ILocationState
{
    [Header("Starting State")]
    public int startingState;

    [Header("Basketball")]
    public Transform basketballCourtLeft;
    public Transform basketballBasketLeft;
    public Transform basketballCourtRight;
    public Transform basketballBasketRight;

    [Header("Volleyball")]
    public Transform volleyballCourt;
    public Transform volleyballNet;
    public Transform volleyballPostLeft;
    public Transform volleyballPostRight;
    public Transform volleyballBaseLeft;
    public Transform volleyballBaseRight;

    [Header("Football")]
    public Transform footballFirstHalf;
    public Transform footballSecondHalf;

    [Header("AudioClips")]
    public AudioClip servoClip1;
    public AudioClip servoClip2;
    public AudioClip servoClip3;

    private bool isAnimating;
    private int actualState;

    /// <summary>
    /// Stays false until GameManager reports Playing, which keeps the initial layout in Start
    /// silent. It is never reset.
    /// </summary>
    private bool isGameStarted;

    void ILocationState.OnLocationEnter()
    {
    }

    void ILocationState.OnLocationStateChange(int newState)
    {
        if (newState == actualState)
            return;

        if (isAnimating)
            return;

        isAnimating = true;

        // HideOldState must run before actualState changes, because it picks its case from the
        // current state.
        HideOldState();

        actualState = newState;

        // The lambda reads actualState when it fires, and isAnimating stops that value from
        // changing in the meantime.
        DOVirtual.DelayedCall(1f, () => ShowNewState());
    }

    private void PlayServoClip1()
    {
        if (servoClip1 != null && isGameStarted)
        {
            Singleton<GameManager>.instance.soundKit.PlayClip(servoClip1);
        }
    }

    private void PlayServoClip2()
    {
        if (servoClip2 != null && isGameStarted)
        {
            Singleton<GameManager>.instance.soundKit.PlayClip(servoClip2);
        }
    }

    private void PlayServoClip3()
    {
        if (servoClip3 != null && isGameStarted)
        {
            Singleton<GameManager>.instance.soundKit.PlayClip(servoClip3);
        }
    }

    private void HideOldState()
    {
        // Every rotation here is undone by the matching one in ShowNewState (for example +90 then
        // -90 on Z), so a hide and show cycle returns the parts to the same pose. Blendable tweens
        // let two relative rotations run on one basket at once. States other than 0, 1 and 2 match
        // no case and move nothing.
        switch (actualState)
        {
            case 0:
                basketballCourtLeft.DOBlendableLocalRotateBy(new Vector3(0, 0, 90), 1f).SetDelay(.5f);
                basketballCourtRight.DOBlendableLocalRotateBy(new Vector3(0, 0, -90), 1f).SetDelay(.5f);

                basketballBasketLeft.DOBlendableLocalRotateBy(new Vector3(0, 0, -90), 1f).SetDelay(.5f);
                basketballBasketLeft.DOBlendableLocalRotateBy(new Vector3(0, 180, 0), 0.5f).OnStart(() => PlayServoClip3());

                basketballBasketRight.DOBlendableLocalRotateBy(new Vector3(0, 0, 90), 1f).SetDelay(.5f);
                basketballBasketRight.DOBlendableLocalRotateBy(new Vector3(0, -180, 0), 0.5f);
                break;

            case 1:
                // The net is flattened to 1% depth before it drops. ShowNewState raises it first
                // and only then scales it back to one.
                volleyballNet.DOScale(new Vector3(1, 1, 0.01f), 0.5f);
                volleyballNet.DOLocalMoveY(-0.89f, 0.5f).SetDelay(.5f);

                volleyballBaseLeft.DOLocalMoveZ(0.3f, 0.5f).OnStart(() => PlayServoClip3());
                volleyballBaseRight.DOLocalMoveZ(-0.3f, 0.5f);

                volleyballPostLeft.DOLocalMoveY(-1.6f, 0.5f).SetDelay(.5f);
                volleyballPostRight.DOLocalMoveY(-1.6f, 0.5f).SetDelay(.5f);

                volleyballCourt.DOLocalMoveY(-0.2f, 0.5f).SetDelay(.5f);
                // The court slides away in Z only after it has dropped, so the volleyball hide
                // ends 1.5 s after it starts.
                volleyballCourt.DOLocalMoveZ(6.9f, 0.5f).SetDelay(1f);
                break;

            case 2:
                footballFirstHalf.DOBlendableLocalRotateBy(new Vector3(90, 0, 0), 0.5f).SetDelay(.5f);
                footballSecondHalf.DOBlendableLocalRotateBy(new Vector3(-175, 0, 0), 0.5f).OnStart(() => PlayServoClip2());
                break;
        }
    }

    private void ShowNewState()
    {
        switch (actualState)
        {
            case 0:
                basketballCourtLeft.DOBlendableLocalRotateBy(new Vector3(0, 0, -90), 1f).OnStart(() => PlayServoClip2());
                basketballCourtRight.DOBlendableLocalRotateBy(new Vector3(0, 0, 90), 1f);

                basketballBasketLeft.DOBlendableLocalRotateBy(new Vector3(0, 0, 90), 1f);
                basketballBasketLeft.DOBlendableLocalRotateBy(new Vector3(0, -180, 0), 0.5f).SetDelay(1f);

                basketballBasketRight.DOBlendableLocalRotateBy(new Vector3(0, 0, -90), 1f);
                basketballBasketRight.DOBlendableLocalRotateBy(new Vector3(0, 180, 0), 0.5f).SetDelay(1f);
                break;

            case 1:
                // Volleyball uses absolute move targets, so unlike the rotations these positions
                // do not depend on the pose the parts start from.
                volleyballCourt.DOLocalMoveZ(0f, 0.5f).OnStart(() => PlayServoClip1());
                volleyballCourt.DOLocalMoveY(0f, 0.1f).SetDelay(.5f);

                volleyballPostLeft.DOLocalMoveY(0f, 0.5f).SetDelay(.5f);
                volleyballPostRight.DOLocalMoveY(0f, 0.5f).SetDelay(.5f);

                volleyballBaseLeft.DOLocalMoveZ(3.15f, 0.5f).SetDelay(1f);
                volleyballBaseRight.DOLocalMoveZ(-3.15f, 0.5f).SetDelay(1f);

                volleyballNet.DOLocalMoveY(0.72f, 0.5f).SetDelay(.5f);
                volleyballNet.DOScale(Vector3.one, 0.5f).SetDelay(1f);
                break;

            case 2:
                footballFirstHalf.DOBlendableLocalRotateBy(new Vector3(-90, 0, 0), 0.5f).OnStart(() => PlayServoClip1());
                footballSecondHalf.DOBlendableLocalRotateBy(new Vector3(175, 0, 0), 0.5f).SetDelay(.5f);
                break;
        }

        // EndAnimation fires 2 s after the show starts, which covers the longest show tweens (the
        // basket Y turns and the net scale) that end at 1.5 s.
        DOVirtual.DelayedCall(2f, () => EndAnimation());
    }

    private void OnGameStateChanged()
    {
        // Changes to any state other than Playing are ignored. On the first Playing the handler
        // unsubscribes itself, so the flag is set only once.
        if (Singleton<GameManager>.instance.gameState != GameState.Playing)
            return;

        isGameStarted = true;
        Singleton<GameManager>.instance.gameStateChanged -= OnGameStateChanged;
    }

    private void EndAnimation()
    {
        isAnimating = false;
    }

    void OnEnable()
    {
        // OnEnable runs before Start subscribes, so a game that is already in Playing is caught
        // here.
        OnGameStateChanged();
        OnGameStateChanged();
    }

    void Start()
    {
        Singleton<GameManager>.instance.gameStateChanged += OnGameStateChanged;

        // The starting layout is shown without a hide. Because the rotation offsets are relative,
        // its parts turn from whatever pose they have in the scene.
        actualState = startingState;
        ShowNewState();
    }

    void OnDestroy()
    {
        // Unsubscribes here as well, in case Playing was never reached.
        Singleton<GameManager>.instance.gameStateChanged -= OnGameStateChanged;
    }
}
