/*
 * Plays the pickup voice from the CharacterVoices on the same object when a touch starts, and
 * returns false.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterTouchEvents : TouchEvent
{
    CharacterVoices characterVoices;

    public override bool OnTouchStarted(PointerEventData eventData = null)
    {
        characterVoices.PlayPickupVoice();
        return false;
    }

    void Awake()
    {
        characterVoices = GetComponent<CharacterVoices>();
    }
}
