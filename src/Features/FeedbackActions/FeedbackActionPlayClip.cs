/*
 * After a fixed delay, plays the next clip on the SFX channel, cycling through the array in order.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionPlayClip : MonoBehaviour, IFeedbackAction
{
    public AudioClip[] clips;
    public float delay;

    private int clipNum;


    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
        DOVirtual.DelayedCall(delay, () => PlayClip());
    }

    private void PlayClip ()
    {
        GameManager.instance.soundKit.PlayClip(clips[clipNum], SoundKitChannel.SFX_CHANNEL);
        // Wraps to the first clip, so three clips play 0, 1, 2, 0.
        clipNum ++;
        if (clipNum >= clips.Length)
        {
            clipNum = 0;
        }
    }
}
