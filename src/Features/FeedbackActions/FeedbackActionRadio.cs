/*
 * Starts musical note particles and, if a clip is set, plays it, then stops the particles nine
 * seconds later.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionRadio : MonoBehaviour, IFeedbackAction
{
    public ParticleSystem musicalNotesParticles;
    public AudioClip shortMusicClip;

    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
        musicalNotesParticles.Play();
        // With no clip set, only the particles play.
        if (shortMusicClip != null)
        {
            GameManager.instance.soundKit.PlayClip(shortMusicClip);
        }
        DOVirtual.DelayedCall(9f, () => EndAudioClip());
    }

    private void EndAudioClip ()
    {
        musicalNotesParticles.Stop();
    }
}
