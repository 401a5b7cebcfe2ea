/*
 * On tap, plays the scene's tap sound, shows tap particles at the pointer's screen position, and
 * squashes target to (1.2, 0.8, 1.2) before a 0.5 s elastic tween springs it back to unit scale.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionBounce : MonoBehaviour, IFeedbackAction
{
    public Transform target;

    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
        // Play sound and particles
        GameManager.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.OnTapSound, SoundKitChannel.SFX_CHANNEL);
        Singleton<EffectsController>.instance.ShowTapParticles(eventData.position);

        // Execute feedback
        target.localScale = new Vector3(1.2f, 0.8f, 1.2f);
        target.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic);
    }
}
