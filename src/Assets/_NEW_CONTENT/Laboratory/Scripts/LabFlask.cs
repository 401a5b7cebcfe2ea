/*
 * Lets a flask dragged onto a character's head tint that character's hair. Holding the flask there
 * for 0.5 s starts a serving tilt, the hair changes partway through, and the flask then returns to
 * rest. isWaitingToTint covers the hold and isServing covers the whole pour, and while either is
 * set no new tint can start. A drag exit stops the pending hold and clears characterToTint, which
 * cancels the tint.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using ZenraNia;

public class LabFlask : CharacterInteraction
{
    public int flasketColor;

    private Tween servingTweener;
    private Tween positionTweener;

    private bool isWaitingToTint;
    private bool isServing;

    private IEnumerator tintCoroutine;
    private CharacterProperty characterToTint;

    private Vector3 servingRotation = new Vector3(0, 0, 60);
    private Vector3 servingPosition = new Vector3(0, 0.5f, 0);

    public override bool CheckReactionConditions(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        // Only the head accepts the flask, and only while no hold or pour is in progress.
        if (receiverBodyPart == CharacterBodyPart.Head && isWaitingToTint == false && isServing == false)
        {
            characterToTint = character;

            return true;
        }

        return false;
    }

    public override void OnDragOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart, bool isCapturedByOtherInteractable = false)
    {
        if (isServing == false && isWaitingToTint == false)
        {
            isWaitingToTint = true;

            // Keeps the enumerator so a drag exit can stop this particular run.
            tintCoroutine = StartColorTint();
            StartCoroutine(tintCoroutine);
        }
    }

    public override void OnDragExitCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        if (tintCoroutine != null)
        {
            StopCoroutine(tintCoroutine);
        }

        if (character == characterToTint)
        {
            characterToTint = null;
        }

        isWaitingToTint = false;
    }

    private IEnumerator StartColorTint()
    {
        yield return new WaitForSeconds(0.5f);

        if (characterToTint != null)
        {
            isServing = true;

            isWaitingToTint = false;

            // From here the hair is tinted at 0.5 s and the return animation starts at 0.6 s.
            // isServing clears 1.0 s after that, so about 1.6 s passes before another tint can
            // start.
            DOVirtual.DelayedCall(0.5f, () =>
            {
                TintHair();
            });

            ShowServingAnimation();
        }
    }

    public void ShowServingAnimation()
    {
        GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnLiquidRefill, SoundKitChannel.SFX_CHANNEL);

        // Kills any running tweens first, so a new rotation or move does not compete with an old
        // one on the same view transform.
        if (servingTweener != null)
        {
            servingTweener.Kill();
            servingTweener = null;
        }

        if (positionTweener != null)
        {
            positionTweener.Kill();
            positionTweener = null;
        }

        servingTweener = interactable.view.transform.DOLocalRotate(servingRotation, 0.2f);
        positionTweener = interactable.view.transform.DOLocalMove(servingPosition, 0.2f);

        DOVirtual.DelayedCall(0.6f, () =>
        {
            EndServingAnimation();
        });
    }

    private void TintHair()
    {
        if (characterToTint != null)
        {
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSuccess);
            EffectsController.instance.ShowSuccessParticles(Camera.main.WorldToScreenPoint(characterToTint.containerHead.transform.position + Vector3.up));

            // The colour index passed on is offset by five, so flasketColor 2 becomes 7.
            characterToTint.GetComponent<CharacterFlaskHairColor>().ChangeHairColor((flasketColor + 5));
        }
    }

    private void EndServingAnimation()
    {
        if (servingTweener != null)
        {
            servingTweener.Kill();
            servingTweener = null;
        }

        if (positionTweener != null)
        {
            positionTweener.Kill();
            positionTweener = null;
        }

        servingTweener = interactable.view.transform.DOLocalRotate(Vector3.zero, 0.2f);
        positionTweener = interactable.view.transform.DOLocalMove(Vector3.zero, 0.2f);

        DOVirtual.DelayedCall(1.0f, () =>
        {
            ServingEnded();
        });
    }

    private void ServingEnded()
    {
        isServing = false;
    }
}
