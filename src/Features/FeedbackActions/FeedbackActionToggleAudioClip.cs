/*
 * Flips an active flag on each tap and plays the matching clip on the SFX channel, looping it when
 * playInLoop is set. Clips play only after the game manager reports the Playing state, which is
 * checked on enable and on each gameStateChanged event. Start subscribes to that event and seeds
 * the flag from activeOnStart.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionToggleAudioClip : MonoBehaviour, IFeedbackAction
{
    public AudioClip activeClip;
    public AudioClip inactiveClip;
    public bool activeOnStart;

    public bool playInLoop;

    private AudioSource source;
    private bool isActive;
    private bool isGameStarted;

    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
        isActive = !isActive;
        PlayAudioClip();
    }

    private void PlayAudioClip ()
    {
        // Stop source to turn on next Play
        if (source != null)
        {
            // Clearing loop lets the previous clip end after its current pass instead of repeating
            // under the new one.
            source.loop = false;
        }

        if (isActive)
        {
            if (activeClip != null && isGameStarted)
            {
                source = GameManager.instance.soundKit.PlayClip(activeClip, SoundKitChannel.SFX_CHANNEL);
                source.loop = playInLoop;
            }
        }
        else
        {
            if (inactiveClip != null && isGameStarted)
            {
                source = GameManager.instance.soundKit.PlayClip(inactiveClip, SoundKitChannel.SFX_CHANNEL);
                source.loop = playInLoop;
            }
        }
    }


    private void OnEnable()
    {
        OnGameStateChanged();

        // OnEnable runs before Start, so on the first enable isActive is still false and the
        // inactive clip is chosen.
        if (playInLoop)
        {
            PlayAudioClip();
        }
    }

    private void OnDisable()
    {
        // Only a looping source is stopped; a one-shot clip finishes on its own.
        if (playInLoop && source != null)
        {
            source.Stop();
        }
    }

    private void OnGameStateChanged ()
    {
        // Play sounds after game started

        switch (GameManager.instance.gameState)
        {
            case GameState.Playing:
                // Playing is the only handled state, so once isGameStarted is set it never returns
                // to false.
                isGameStarted = true;
                break;
        }
    }

    private void Start()
    {
        GameManager.instance.gameStateChanged += OnGameStateChanged;

        isActive = activeOnStart;
    }

    private void OnDestroy()
    {
        GameManager.instance.gameStateChanged -= OnGameStateChanged;
    }
}
