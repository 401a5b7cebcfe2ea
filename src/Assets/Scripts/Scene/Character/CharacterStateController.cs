/*
 * Drives a character's animator triggers, eye and mouth visibility and sounds from a single
 * SetState entry point. Awake caches the CharacterProperty, CharacterVoices and the Animator on
 * the interactable's view, hashes every parameter name, then enters Idle. Each SetState call first
 * stops the last sound and the random-pose coroutine and clears all triggers, then applies the new
 * state and restarts the self-repeating blink tween. Only Idle, Seated and LyingDown are stored in
 * characterState; the other states are momentary, and eating ends by calling SetState with the
 * stored state to return to that pose.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;
using System.Collections;

public class CharacterStateController : MonoBehaviour
{
    /// <summary>
    /// Holds the last pose state (Idle, Seated or LyingDown); ChangingClothes, InSelectionBar,
    /// OpeningMouth, Eating and Drinking leave it unchanged.
    /// </summary>
    public CharacterState characterState { get; private set; }
    /// <summary>
    /// Mirrors the visibility last passed to SetMouthVisible; the eating sequence toggles the mouth
    /// object without updating it.
    /// </summary>
    [HideInInspector] public bool isOpeningMouth;

    CharacterProperty character;
    CharacterVoices characterVoices;
    Animator characterAnimator;
    /// <summary>
    /// Current blink tween, replaced on every blink cycle because each one starts the next from
    /// OnComplete.
    /// </summary>
    Tweener blinkTweener;
    /// <summary>
    /// The enumerator instance is kept so StopCoroutine can stop the very coroutine that
    /// StartCoroutine started.
    /// </summary>
    IEnumerator randomPoseCoroutine;
    /// <summary>
    /// Last sound started by this controller, so the next SetState can stop it.
    /// </summary>
    AudioSource characterAudioSource;

    int positionStandHash;
    int positionSitHash;
    int positionRockingHash;
    int positionSleepingHash;
    int randomPose1Hash;
    int randomPose2Hash;
    int randomPose3Hash;
    int randomPose4Hash;
    int randomPoseShrugHash;
    int clapHash;

    int randomLike1Hash;
    int randomLike2Hash;
    int randomLike3Hash;

    int dressUpHash;

    int lookLeftHash;
    int lookRightHash;

    /// <summary>
    /// Every call restarts blinking and clears pending triggers, even when newState matches the
    /// current state.
    /// </summary>
    public void SetState(CharacterState newState)
    {
        // If the GameObject is inactive then return
        if (!this.gameObject.activeInHierarchy)
            return;

        // Reset
        if (characterAudioSource != null)
        {
            characterAudioSource.Stop();
        }
        if (randomPoseCoroutine != null)
        {
            StopCoroutine(randomPoseCoroutine);
        }
        // Clearing triggers stops one set by an earlier state or random pose, but not yet
        // consumed, from firing after this state change.
        characterAnimator.ResetTrigger(positionStandHash);
        characterAnimator.ResetTrigger(positionSitHash);
        characterAnimator.ResetTrigger(positionRockingHash);
        characterAnimator.ResetTrigger(positionSleepingHash);
        characterAnimator.ResetTrigger(randomPose1Hash);
        characterAnimator.ResetTrigger(randomPose2Hash);
        characterAnimator.ResetTrigger(randomPose3Hash);
        characterAnimator.ResetTrigger(randomPose4Hash);
        characterAnimator.ResetTrigger(randomPoseShrugHash);
        characterAnimator.ResetTrigger(clapHash);
        characterAnimator.ResetTrigger(randomLike1Hash);
        characterAnimator.ResetTrigger(randomLike2Hash);
        characterAnimator.ResetTrigger(randomLike3Hash);
        characterAnimator.ResetTrigger(dressUpHash);

        switch (newState)
        {
            case CharacterState.Idle:
                SetMouthVisible(false);
                characterAnimator.SetTrigger(positionStandHash);
                randomPoseCoroutine = ShowRandomPose();
                StartCoroutine(randomPoseCoroutine);
                this.characterState = newState;
                break;
            case CharacterState.Seated:
                SetMouthVisible(false);
                characterAnimator.SetTrigger(positionSitHash);
                randomPoseCoroutine = ShowRandomPose();
                StartCoroutine(randomPoseCoroutine);
                this.characterState = newState;
                break;
            case CharacterState.ChangingClothes:
                SetMouthVisible(false);
                randomPoseCoroutine = ShowRandomPose();
                StartCoroutine(randomPoseCoroutine);
                // Within the first two seconds after the level loads, clothes changes get no
                // dressing reaction.
                if (Time.timeSinceLevelLoad > 2)
                {
                    ShowDressingAnimation();
                }
                break;
            case CharacterState.InSelectionBar:
                SetMouthVisible(false);
                characterAnimator.SetTrigger(positionStandHash);
                break;
            case CharacterState.OpeningMouth:
                SetMouthVisible(true);
                characterAudioSource = characterVoices.PlayOpenMouthVoice();
                break;
			case CharacterState.Eating:
				// characterState is not changed here, so the eating sequence's last callback
				// restores the pose held before eating.
				ShowEatingAnimation ();
				break;
            case CharacterState.Drinking:
                SetMouthVisible(true);
                characterAudioSource = Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.characterDrinking, SoundKitChannel.SFX_CHANNEL);
                break;
            case CharacterState.LyingDown:
                SetMouthVisible(false);
                characterAnimator.SetTrigger(positionSleepingHash);
                this.characterState = newState;
                break;
        }

        // Killing a tween mid-blink would leave the eyes squashed, so their scale is reset before
        // a new blink chain starts; without the kill, two chains would run at once.
        if (blinkTweener != null)
        {
            blinkTweener.Kill();
            character.containerEyesNormal.localScale = Vector3.one;
        }

        Blink();
    }

    /// <summary>
    /// Returns true only when newState is Eating and the stored state is Idle or Seated; every
    /// other combination returns false.
    /// </summary>
    public bool CheckIfStandOrSit(CharacterState newState)
    {
        switch (newState)
        {
            case CharacterState.Eating:
                switch(this.characterState)
                {
                    case CharacterState.Idle:
                        return true;
                    case CharacterState.Seated:
                        return true;
                }
                return false;
        }
        return false;
    }

    /// <summary>
    /// LeftArm raises LookRight and RightArm raises LookLeft, clearing the other bool so only one
    /// is set; other body parts change nothing.
    /// </summary>
    public void LookAtHand(CharacterBodyPart bodyPart)
    {
        switch (bodyPart)
        {
            case CharacterBodyPart.LeftArm:
                characterAnimator.SetBool(lookLeftHash, false);
                characterAnimator.SetBool(lookRightHash, true);
                break;
            case CharacterBodyPart.RightArm:
                characterAnimator.SetBool(lookLeftHash, true);
                characterAnimator.SetBool(lookRightHash, false);
                break;
        }
    }

    public void StopLookingHand()
    {
        characterAnimator.SetBool(lookLeftHash, false);
        characterAnimator.SetBool(lookRightHash, false);
    }

    public void ShowEyesNormal()
    {
        character.containerEyesNormal.gameObject.SetActive(true);
        character.containerEyesSmile.gameObject.SetActive(false);
        character.containerEyesSuprise.gameObject.SetActive(false);
    }

    public void ShowEyesSmile()
    {
        character.containerEyesNormal.gameObject.SetActive(false);
        character.containerEyesSuprise.gameObject.SetActive(false);
        character.containerEyesSmile.gameObject.SetActive(true);
    }

    public void ShowEyesSurprise()
    {
        character.containerEyesNormal.gameObject.SetActive(false);
        character.containerEyesSmile.gameObject.SetActive(false);
        character.containerEyesSuprise.gameObject.SetActive(true);
    }

    /// <summary>
    /// Waits 2–4 seconds, then scales the open eyes to 0.05 in Y over 0.05 s and back (two yoyo
    /// loops, 0.1 s), then schedules itself again.
    /// </summary>
    void Blink()
    {
        var randomDelay = Random.Range(2f, 4f);
        blinkTweener = character.containerEyesNormal.DOScaleY(0.05f, 0.05f).SetLoops(2, LoopType.Yoyo).SetDelay(randomDelay).OnComplete(Blink);
    }

	/// <summary>
	/// Four open-close cycles at 0.2 s steps take 1.6 s before SetState returns to the stored pose,
	/// which also stops the eating clip if it is still playing. The sequence is not kept in a
	/// field, so a later SetState does not cancel it.
	/// </summary>
	void ShowEatingAnimation()
    {
		Sequence sequence = DOTween.Sequence ();

		sequence.AppendCallback (() => { character.containerMouth.gameObject.SetActive (true); });
		sequence.AppendInterval (0.2f);
		sequence.AppendCallback (() => { character.containerMouth.gameObject.SetActive (false); });
		sequence.AppendInterval (0.2f);
		sequence.AppendCallback (() => { character.containerMouth.gameObject.SetActive (true); });
		sequence.AppendInterval (0.2f);
		sequence.AppendCallback (() => { character.containerMouth.gameObject.SetActive (false); });
		sequence.AppendInterval (0.2f);
		sequence.AppendCallback (() => { character.containerMouth.gameObject.SetActive (true); });
		sequence.AppendInterval (0.2f);
		sequence.AppendCallback (() => { character.containerMouth.gameObject.SetActive (false); });
		sequence.AppendInterval (0.2f);
		sequence.AppendCallback (() => { character.containerMouth.gameObject.SetActive (true); });
		sequence.AppendInterval (0.2f);
		sequence.AppendCallback (() => { character.containerMouth.gameObject.SetActive (false); });
		sequence.AppendInterval (0.2f);
		sequence.AppendCallback (() => {
			SetState (characterState);
		});

        characterAudioSource = Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.characterEating, SoundKitChannel.VOICE_CHANNEL);
    }

    /// <summary>
    /// Random.Range(0, 5) yields 0–4. Idle with empty hands: 0–2 pick a RandomLike trigger and 3 or
    /// 4 pick DressUp, which is always used when a hand is occupied. Seated: Clap for 0 or 1 (two
    /// chances in five) with empty hands. Other states do nothing.
    /// </summary>
    void ShowDressingAnimation()
    {
        int randomValue = Random.Range(0, 5);

        switch (this.characterState)
        {
            case CharacterState.Idle:
                if (GetIfHandsEmpty())
                {
                    if (randomValue == 0) characterAnimator.SetTrigger(randomLike1Hash);
                    else if (randomValue == 1) characterAnimator.SetTrigger(randomLike2Hash);
                    else if (randomValue == 2) characterAnimator.SetTrigger(randomLike3Hash);
                    else 
                    {
                        characterAnimator.SetTrigger(dressUpHash);
 
                        // The final true makes the 0.5 s delay ignore Time.timeScale.
                        DOVirtual.DelayedCall(0.5f, () =>
                        {
                            PlayDubiousVoice();   
						}, true);
                    }
                }
                else
                {
                    characterAnimator.SetTrigger(dressUpHash);

                    DOVirtual.DelayedCall(0.5f, () =>
					{
						PlayDubiousVoice();
					}, true);
                }
                break;

            case CharacterState.Seated:
                if (GetIfHandsEmpty() && randomValue < 2)
                {
                    characterAnimator.SetTrigger(clapHash);
                }
                break;
        }
    }

    void PlayDubiousVoice()
    {
    }

    /// <summary>
    /// Loops until stopped by SetState: waits 9–12 seconds, then draws 0–9; values 2–4 always fire
    /// a pose, 1 and 5 only with empty hands, and 0 or 6–9 fire nothing, so at most half the draws
    /// change the pose.
    /// </summary>
    IEnumerator ShowRandomPose()
    {
        while (true)
        {
            yield return new WaitForSeconds(9f + Random.Range(0f, 3f));

            var randomNum = Random.Range(0, 10);

            if (randomNum == 1 && GetIfHandsEmpty())
            {
                characterAnimator.SetTrigger(randomPose1Hash);
            }
            else if (randomNum == 2)
            {
                characterAnimator.SetTrigger(randomPose2Hash);
            }
            else if (randomNum == 3)
            {
                characterAnimator.SetTrigger(randomPose3Hash);
            }
            else if (randomNum == 4)
            {
                characterAnimator.SetTrigger(randomPose4Hash);
            }
            else if (randomNum == 5 && GetIfHandsEmpty())
            {
                characterAnimator.SetTrigger(randomPoseShrugHash);
            }
        }
    }

    bool GetIfHandsEmpty()
    {
        // True only when neither leftHandInteractable nor rightHandInteractable evaluates as true.
        return character.leftHandInteractable || character.rightHandInteractable ? false : true;
    }

    void SetMouthVisible(bool isMouthVisible)
    {
        // A character without a mouth container still gets isOpeningMouth updated.
        if (character.containerMouth != null) character.containerMouth.gameObject.SetActive(isMouthVisible);
        this.isOpeningMouth = isMouthVisible;
    }

    /// <summary>
    /// Hashes must be computed before the SetState call at the end, which resets triggers using
    /// them.
    /// </summary>
    void Awake()
    {
        character = GetComponent<CharacterProperty>();
        characterVoices = GetComponent<CharacterVoices>();

        characterAnimator = character.interactable.view.GetComponent<Animator>();
        positionStandHash = Animator.StringToHash("PositionStand");
        positionSitHash = Animator.StringToHash("PositionSit");
        positionRockingHash = Animator.StringToHash("PositionStand");
        positionSleepingHash = Animator.StringToHash("PositionSleeping");
        randomPose1Hash = Animator.StringToHash("RandomPose1");
        randomPose2Hash = Animator.StringToHash("RandomPose2");
        randomPose3Hash = Animator.StringToHash("RandomPose3");
        randomPose4Hash = Animator.StringToHash("RandomPose4");
        randomPoseShrugHash = Animator.StringToHash("RandomPoseShrug");
        clapHash = Animator.StringToHash("Clap");
        randomLike1Hash = Animator.StringToHash("RandomLike1");
        randomLike2Hash = Animator.StringToHash("RandomLike2");
        randomLike3Hash = Animator.StringToHash("RandomLike3");
        dressUpHash = Animator.StringToHash("DressUp");
        lookLeftHash = Animator.StringToHash("LookLeft");
        lookRightHash = Animator.StringToHash("LookRight");

        SetState(CharacterState.Idle);
    }
}
