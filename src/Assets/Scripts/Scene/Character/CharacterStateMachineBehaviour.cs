/*
 * Animator state hook that sets the character's eyes, plays an optional clip and fires an optional
 * event on state entry. The parent CharacterProperty is looked up on first entry and then cached.
 */
using UnityEngine;
using UnityEngine.Events;
using ZenraNia;

public class CharacterStateMachineBehaviour : StateMachineBehaviour
{
	public AudioClip onEnterStateClip;
	public UnityEvent onEnterStateEvent;
	public bool showNormalEyes;
	public bool showSmileEyes;
	public bool showSurpriseEyes;

	CharacterProperty character;

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (character == null)
		{
			character = animator.transform.GetComponentInParent<CharacterProperty> ();
		}
		
		// Only the first set flag applies, in the order normal, smile, surprise; with none set the
		// eyes stay as they are.
		if (showNormalEyes)
		{
			character.stateController.ShowEyesNormal ();
		}
		else if (showSmileEyes)
		{
			character.stateController.ShowEyesSmile ();
		}
		else if (showSurpriseEyes)
		{
			character.stateController.ShowEyesSurprise ();
		}

		// Clips stay silent for the first two seconds after a level load.
		if (onEnterStateClip != null && Time.timeSinceLevelLoad > 2) 
		{
			Singleton<GameManager>.instance.soundKit.PlayClip (onEnterStateClip);
		}

		if (onEnterStateEvent != null)
        {
            onEnterStateEvent.Invoke();
        }
	}
}
