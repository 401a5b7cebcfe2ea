/*
 * Plays the clip on the sound kit's SFX channel when a touch starts, looping if playInLoop is set,
 * and stops it when the touch ends.
 */
using UnityEngine;
using ZenraNia;

public class PlaySoundOnTouchEvent : TouchEvent
{
    public AudioClip clip;
    public bool playInLoop;

    AudioSource source;

    public override bool OnTouchStarted(UnityEngine.EventSystems.PointerEventData eventData)
    {
        source = GameManager.instance.soundKit.PlayClip(clip, SoundKitChannel.SFX_CHANNEL);
        source.loop = playInLoop;

        return false;
    }

    public override bool OnTouchEnded(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Clearing the source after stopping makes a repeated touch end do nothing.
        if (source != null)
        {
            source.Stop();
            source.loop = false;
            source = null;
        }

        return false;
    }
}
