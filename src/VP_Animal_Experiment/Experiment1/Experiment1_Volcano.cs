/*
 * Takes soda and vinegar dropped onto a volcano and erupts once both are in. Holding a valid
 * ingredient over it for 0.5 s starts a coroutine. The coroutine plays the ingredient's pouring
 * animation and marks it added. Success effects follow, then ingredient particles and a hint, or
 * the eruption. hasSoda and hasVinegar record what has been added. isWaitingForAction stops a
 * second coroutine from starting during one hover. isShowingEruption blocks every reaction for the
 * 3 s eruption.
 */
using ZenraNia;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class Experiment1_Volcano : ReceiverReaction
{
    public Transform volcanoView;

    [Space(12)]
    [Header("Particle Effects")]
    public ParticleSystem sodaParticles;
    public ParticleSystem vinegarParticles;
    public ParticleSystem volcanoEruptionParticles;

    [Space(12)]
    [Header("Experiment Hints")]
    public ExperimentHint sodaHint;
    public ExperimentHint vinegarHint;

    [Space(12)]
    [Header("AudioClips")]
    public AudioClip ingredientClip;
    public AudioClip explosionClip;

    /// <summary>
    /// Kept so that CancelDelayedAction stops this same coroutine instance.
    /// </summary>
    IEnumerator delayedVolcanoAction;

    bool isWaitingForAction;
    bool hasSoda;
    bool hasVinegar;
    bool isShowingEruption;
    bool isHintAvailable;

    /// <summary>
    /// Accepts only an ingredient not yet added. A second soda returns false, and so does anything
    /// during an eruption.
    /// </summary>
    public override bool CheckReactionConditions(Interactable interactable)
    {
        if (isShowingEruption)
            return false;

        if (interactable.interactableType == InteractableType.VolcanoSoda && !hasSoda)
            return true;

        if (interactable.interactableType == InteractableType.VolcanoVinegar && !hasVinegar)
            return true;

        return false;
    }

    /// <summary>
    /// Always returns false. The timer starts only once per hover, because the flag stays set until
    /// a cancel or OnIngredientApplied.
    /// </summary>
    public override bool OnDragOver(Interactable interactable, bool isCapturedByOtherReceiver = false)
    {
        if (isShowingEruption)
            return false;

        if (interactable == interactableToReact && !isWaitingForAction)
        {
            isWaitingForAction = true;
            delayedVolcanoAction = DelayedVolcanoAction();
            StartCoroutine(delayedVolcanoAction);
        }

        return false;
    }

    /// <summary>
    /// Leaving within the 0.5 s wait cancels the pour.
    /// </summary>
    public override void OnDragExit(Interactable interactable)
    {
        if (interactable == interactableToReact)
        {
            CancelDelayedAction();
        }
    }

    /// <summary>
    /// Dropping cancels a pending pour, so only hovering applies an ingredient.
    /// </summary>
    public override bool OnDropOver(Interactable interactable)
    {
        if (interactable == interactableToReact)
        {
            CancelDelayedAction();
        }

        return false;
    }

    public override void OnDropWithoutReaction(Interactable interactable)
    {
        if (interactable == interactableToReact)
        {
            CancelDelayedAction();
        }
    }

    /// <summary>
    /// Soda is hinted before vinegar. If both are added, no hint shows, but the 2 s cooldown still
    /// starts.
    /// </summary>
    public void ShowHint()
    {
        if(isHintAvailable  && !isShowingEruption)
        {
            isHintAvailable = false;

            if (!hasSoda)
            {
                sodaHint.ShowHint();
            }
            else if (!hasVinegar)
            {
                vinegarHint.ShowHint();
            }

            DOVirtual.DelayedCall(2, () =>
            {
                OnHintCoolDownEnd();
            });
        }
    }

    /// <summary>
    /// Timeline from hover start: at 0.5 s the pour and its sound begin, at 1.0 s the success
    /// effect plays, and at 1.5 s the ingredient is applied.
    /// </summary>
    IEnumerator DelayedVolcanoAction()
    {
        yield return new WaitForSeconds(0.5f);

        if (interactableToReact == null)
        {
            isWaitingForAction = false;
            yield break;
        }

        // The clip plays before the type check, even if neither branch then matches.
        GameManager.instance.soundKit.PlayClip(ingredientClip);
        if (interactableToReact.interactableType == InteractableType.VolcanoSoda && !hasSoda)
        {
            interactableToReact.GetComponent<Experiment1_Soda>().OnDragOverVolcano();
            hasSoda = true;
        }
        else if (interactableToReact.interactableType == InteractableType.VolcanoVinegar && !hasVinegar)
        {
            interactableToReact.GetComponent<Experiment1_Vinegar>().OnDragOverVolcano();
            hasVinegar = true;
        }

        // Cleared so that a later exit or drop of the same item no longer matches.
        interactableToReact = null;

        DOVirtual.DelayedCall(0.5f, () =>
        {
            ShowSuccessParticles();
        });

        DOVirtual.DelayedCall(1, () =>
        {
            OnIngredientApplied();
        });
    }

    void ShowSuccessParticles()
    {
        GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSuccess);
        // Passes the volcano's position as a screen point, converted with the main camera.
        EffectsController.instance.ShowSuccessParticles(Camera.main.WorldToScreenPoint(transform.position));
    }

    void OnIngredientApplied()
    {
        if (hasVinegar && hasSoda)
        {
            ShowLavaEruption();
        }
        else if (hasVinegar && !hasSoda)
        {
            vinegarParticles.Play();
            ShowHint();
        }
        else if (!hasVinegar && hasSoda)
        {
            sodaParticles.Play();
            ShowHint();
        }

        // Cleared only here, so the next ingredient can start its timer.
        isWaitingForAction = false;
    }

    void CancelDelayedAction()
    {
        if (delayedVolcanoAction != null)
        {
            StopCoroutine(delayedVolcanoAction);
            isWaitingForAction = false;
        }
    }

    void OnHintCoolDownEnd()
    {
        isHintAvailable = true;
    }

    /// <summary>
    /// Clearing both flags lets the experiment be repeated. The volcano squashes to 0.7 height over
    /// 0.5 s, then springs back in 0.2 s. The explosion starts at 0.5 s, in step with that rebound,
    /// and the eruption ends at 3 s.
    /// </summary>
    void ShowLavaEruption()
    {
        isShowingEruption = true;

        hasSoda = false;
        hasVinegar = false;

        sodaParticles.Stop();
        vinegarParticles.Stop();

        volcanoView.DOScale(new Vector3(1, 0.7f, 1), 0.5f).SetEase(Ease.OutExpo);
        volcanoView.DOScale(Vector3.one, 0.2f).SetDelay(0.5f).SetEase(Ease.OutBack);

        DOVirtual.DelayedCall(0.5f, () => {
            OnLavaEruptionStarted();
        });

        DOVirtual.DelayedCall(3f, () => {
            OnLavaEruptionFinished();
        });
    }

    void OnLavaEruptionStarted()
    {
        GameManager.instance.soundKit.PlayClip(explosionClip);
        volcanoEruptionParticles.Play();
    }

    void OnLavaEruptionFinished()
    {
        isShowingEruption = false;
        volcanoEruptionParticles.Stop();
    }

    /// <summary>
    /// Hints can be shown from the start.
    /// </summary>
    void Start() {
        isHintAvailable = true;
    }
}
