/*
 * Runs a two-step planting experiment. A seed dropped on the pot is captured and jumps into it,
 * which sprouts a small plant. A watering can dragged over the pot then grows that plant to full
 * size. The flags isSeedInside and isPlantGrown link the drop, drag and hint handlers, so the can
 * works only after a seed is in, and only once.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class Experiment5_Plant : ReceiverReaction
{
    [Space(12)]
    [Header("Hints")]

    public ExperimentHint seedHint;
    public ExperimentHint wateringCanHint;

    [Space(12)]
    [Header("AudioClips")]

    public AudioClip onSeedStoredClip;
    public AudioClip onPlantGrowClip;

    public Transform potView;
    public Transform plantView;

    private bool isSeedInside = false;
    private bool isPlantGrown = false;

    public override bool CheckReactionConditions(Interactable interactable)
    {
        if (interactable.interactableType == InteractableType.WateringCan)
        {
            return true;
        }

        if (interactable.interactableType == InteractableType.PlantSeed)
        {
            return true;
        }

        return false;
    }

    public override bool OnDragOver(Interactable interactable, bool isCapturedByOtherReceiver = false)
    {
        if (interactable == interactableToReact &&
            interactable.interactableType == InteractableType.WateringCan)
        {
            // Watering before a seed is inside, or after the plant has grown, falls through to
            // ShowHint. That shows the seed hint, or nothing.
            if (isSeedInside == true &&
                isPlantGrown == false)
            {
                interactable.GetComponent<WateringCan>().ShowWateringTransition();

                GrowPlant();

                return true;
            }

            ShowHint();
        }

        return false;
    }

    public override void OnDragExit(Interactable interactable)
    {
        if (interactable == interactableToReact)
        {
            if (interactable.interactableType == InteractableType.WateringCan)
            {
                interactable.GetComponent<WateringCan>().EndWateringTransition();
            }

            // Clears the tracked interactable, so the equality checks ignore this one until it is
            // assigned again.
            interactableToReact = null;
        }
    }

    public override bool OnDropOver(Interactable interactable)
    {
        if (interactable == interactableToReact &&
            interactable.interactableType == InteractableType.PlantSeed)
        {
            isSeedInside = true;

            interactable.SetBusy(true);

            // Disables touch, physics and collisions so the seed can no longer be grabbed or
            // pushed while it is parented to the pot.
            interactable.touchDetector.SetActive(false);
            interactable.interactableRigidbody.isKinematic = true;
            interactable.interactableRigidbody.velocity = Vector3.zero;


            interactable.betweenInteractablesTrigger.enabled = false;
            interactable.surfaceCollider.enabled = false;

            interactable.transform.SetParent(transform);

            interactable.transform.localRotation = Quaternion.identity;

            interactable.view.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f);

            // The jump runs alongside the halving of the view's scale, and both last 0.5 s.
            // OnSeedPlanted fires when the jump lands.
            interactable.transform.DOJump(transform.position, 1.0f, 1, 0.5f, false).OnComplete(OnSeedPlanted);

            return true;
        }

        return false;
    }

    public override void OnDropWithoutReaction(Interactable interactable)
    {
        if (interactable == interactableToReact)
        {
            interactableToReact = null;
        }
    }

    private void OnSeedPlanted()
    {
        EffectsController.instance.ShowTapParticles(Camera.main.WorldToScreenPoint(transform.position));

        // Squashes the pot to 1.2 by 0.8 before an elastic tween back to one, giving a bounce as
        // the seed lands.
        potView.localScale = new Vector3(1.2f, 0.8f, 1.2f);

        potView.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic);

        // Sprouts the plant from its start scale of 0.01 to 0.2, then shows the hint so the
        // watering can step is pointed out.
        plantView.DOScale(new Vector3(0.2f, 0.2f, 0.2f), 0.5f).SetEase(Ease.OutElastic).SetDelay(0.3f).OnComplete(ShowHint);

        GameManager.instance.soundKit.PlayClip(onSeedStoredClip);
    }

    private void GrowPlant()
    {
        if (isPlantGrown == false)
        {
            isPlantGrown = true;

            // Grows the plant from the sprout scale of 0.2 to full size. Sound and particles start
            // with the tween, after its 0.3 s delay.
            plantView.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(0.3f).OnStart(ShowParticles);
        }
    }

    private void ShowParticles()
    {
        GameManager.instance.soundKit.PlayClip(onPlantGrowClip);

        EffectsController.instance.ShowSuccessParticles(Camera.main.WorldToScreenPoint(transform.position));
    }

    public void ShowHint()
    {
        if (isSeedInside == false)
        {
            seedHint.ShowHint();
        }
        else if (isSeedInside == true && isPlantGrown == false)
        {
            wateringCanHint.ShowHint();
        }
    }

    private void Start()
    {
        plantView.localScale = new Vector3(0.01f, 0.01f, 0.01f);
    }
}
