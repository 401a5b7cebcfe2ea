/*
 * Runs a claw-crane animation that hands out one plush per click. A click only counts when no
 * plush is in progress and the interactable group has children. It squashes the machine, plays a
 * tap sound and picks the first child plush flagged as in the machine. The crane then slides over
 * that plush, drops, closes its claws, carries the plush back and releases it, with each stage
 * started by a tween callback or a delayed call. selectedPlush also acts as a busy flag that only
 * OnPlushGrabbed clears.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class GachaponController : MonoBehaviour, IPointerClickHandler
{
    public Transform gachaponGroup;
    public Transform craneBase;
    public Transform craneTube;
    public Transform craneMiddle;
    public Transform craneLeftClaw;
    public Transform craneRightClaw;
    public Transform plushViewGroup;
    public Transform plushInteractableGroup;

    [Space(12), Header("Audio Clips")]
    public AudioClip tapOnGachaponClip;
    public AudioClip rewardFallClip;
    public AudioClip moveBackwardClip;
    public AudioClip moveLateralClip;
    public AudioClip moveDownClip;
    public AudioClip grabPlushClip;


    Vector3 craneTopCenterPosition;
    /// <summary>
    /// Set from selection until OnPlushGrabbed; while it is non-null, OnPointerClick ignores
    /// clicks.
    /// </summary>
    GachaponPlush selectedPlush;

    /// <summary>
    /// Durations of the crane's X and Z travel, computed in GoDownCrane and reused by GoUpCrane so
    /// the return legs take the same time.
    /// </summary>
    float timeX;
    float timeZ;

    public void OnPlushGrabbed(GachaponPlush grabbedPlush)
    {
        selectedPlush = null;
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (selectedPlush != null)
            return;
        if (plushInteractableGroup.childCount == 0)
            return;

        // Squashes the machine instantly, then springs it back to normal scale with an elastic
        // ease.
        gachaponGroup.localScale = new Vector3(1.1f, 0.9f, 1.1f);
        gachaponGroup.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutElastic);

        if (tapOnGachaponClip != null)
        {
            GameManager.instance.soundKit.PlayClip(tapOnGachaponClip);
        }

        SelectPlush();
    }

    void SelectPlush()
    {
        // Takes the first child, in hierarchy order, whose isInGachapon is set; if none is,
        // selectedPlush stays null and no crane run starts.
        for (int i = 0; i < plushInteractableGroup.childCount; i++)
        {
            if (plushInteractableGroup.GetChild(i).GetComponent<GachaponPlush>().isInGachapon)
            {
                selectedPlush = plushInteractableGroup.GetChild(i).GetComponent<GachaponPlush>();
                break;
            }
        }

        if (selectedPlush != null)
        {
            DOVirtual.DelayedCall(0.5f, () => {
                GoDownCrane();
            });
        }
    }

    void GoDownCrane()
    {
        // The plush position is expressed in gachaponGroup's local space so it can be used as a
        // target for craneBase's local position.
        Vector3 newPosition = gachaponGroup.InverseTransformPoint(selectedPlush.plushView.position);

        // Travel time is 0.03 s per unit of distance, e.g. 10 units apart in X gives 0.3 s.
        timeX = Mathf.Abs(craneBase.localPosition.x - newPosition.x) * 0.03f;
        timeZ = Mathf.Abs(craneBase.localPosition.z - newPosition.z) * 0.03f;

        // The Z leg starts at timeX + 0.2 and ends at timeX + timeZ + 0.2, so descent waits 0.4 s
        // more; e.g. timeX 0.3, timeZ 0.15 gives 1.05 s.
        float waitForPositionTime = timeX + timeZ + 0.6f;

        craneBase.DOLocalMoveX(newPosition.x, timeX).SetEase(Ease.Linear).OnStart(PlayLateralMovementClip);
        craneBase.DOLocalMoveZ(newPosition.z, timeZ).SetEase(Ease.Linear).SetDelay(timeX + 0.2f).OnStart(PlayBackwardMovementClip);


        craneLeftClaw.DOLocalRotate(new Vector3(0, 0, -30), 0.5f).SetDelay(waitForPositionTime).SetEase(Ease.Linear);
        craneRightClaw.DOLocalRotate(new Vector3(0, 0, 30), 0.5f).SetDelay(waitForPositionTime).SetEase(Ease.Linear);


        craneMiddle.DOLocalMoveY(-0.6f, 0.5f).SetDelay(waitForPositionTime).SetEase(Ease.Linear).OnStart(PlayDownMovementClip);
        // Tube stretch and middle drop share the same 0.5 s, and the tube's completion starts the
        // grab.
        craneTube.DOScaleY(5.5f, 0.5f).SetDelay(waitForPositionTime).SetEase(Ease.Linear).OnComplete(GrabPlush);
    }

    void GrabPlush()
    {
        // Reparenting makes the plush ride along with the crane middle as it rises.
        selectedPlush.plushView.SetParent(craneMiddle);
        GameManager.instance.soundKit.PlayClip(grabPlushClip);
        craneLeftClaw.DOLocalRotate(new Vector3(0, 0, 30), 0.3f).SetDelay(0.2f).SetEase(Ease.Linear);
        craneRightClaw.DOLocalRotate(new Vector3(0, 0, -30), 0.3f).SetDelay(0.2f).SetEase(Ease.Linear);

        // 0.7 s covers the 0.2 s delay and 0.3 s claw close, plus a short pause.
        DOVirtual.DelayedCall(0.7f, () => {
            GoUpCrane();
        });
    }

    void GoUpCrane()
    {
        craneMiddle.DOLocalMoveY(-0.15f, 0.5f).SetEase(Ease.Linear).OnStart(PlayDownMovementClip);
        craneTube.DOScaleY(1, 0.5f).SetEase(Ease.Linear);

        // Z returns to -0.9 after the 0.6 s rise pause, then X returns to 0 after timeZ + 0.8, so
        // the legs run one after the other and ReleasePlush fires on arrival.
        craneBase.DOLocalMoveZ(-0.9f, timeZ).SetDelay(0.6f).SetEase(Ease.Linear).OnStart(PlayBackwardMovementClip);
        craneBase.DOLocalMoveX(0, timeX).SetDelay(timeZ + 0.8f).SetEase(Ease.Linear).OnStart(PlayLateralMovementClip).OnComplete(ReleasePlush);
    }

    void ReleasePlush()
    {
        // Back under plushViewGroup, so the following local moves use that group's space.
        selectedPlush.plushView.SetParent(plushViewGroup);

        // The 1 s delay lets the 1 s bounce drop finish before the plush shrinks away;
        // ReleaseFromGachapon is called when the drop completes.
        selectedPlush.plushView.DOScale(Vector3.zero, 0.1f).SetDelay(1);
        selectedPlush.plushView.DOLocalMoveY(0.36f, 1f).SetEase(Ease.OutBounce).OnComplete(selectedPlush.ReleaseFromGachapon);
        selectedPlush.plushView.DOLocalMoveZ(-1f, 0.5f);
        selectedPlush.plushView.DOLocalRotate(new Vector3(0, -25.0f, 0), 0.3f).OnComplete(PlayRewardClip);

        craneLeftClaw.DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.OutBack);
        craneRightClaw.DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.OutBack);
    }

    void PlayLateralMovementClip()
    {
        GameManager.instance.soundKit.PlayClip(moveLateralClip);
    }

    void PlayBackwardMovementClip()
    {
        GameManager.instance.soundKit.PlayClip(moveBackwardClip);
    }

    void PlayDownMovementClip()
    {
        GameManager.instance.soundKit.PlayClip(moveDownClip);
    }

    void PlayRewardClip()
    {
        // The reward clip is optional here.
        if (rewardFallClip != null)
        {
            GameManager.instance.soundKit.PlayClip(rewardFallClip);
        }
    }

    /// <summary>
    /// Marks every plush under the interactable group as in the machine, which SelectPlush depends
    /// on to find candidates.
    /// </summary>
    void Start()
    {
        craneTopCenterPosition = gachaponGroup.InverseTransformPoint(craneBase.position);

        for(int i =0; i < plushInteractableGroup.childCount; i++)
        {
            plushInteractableGroup.GetChild(i).GetComponent<GachaponPlush>().SetInGachapon();
        }
    }

}
