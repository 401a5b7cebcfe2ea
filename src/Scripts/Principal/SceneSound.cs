/*
 * Holds the scene's audio clips in one singleton so other scripts can pick a clip by field name.
 * It also holds the music and ambiance sources that are set while the game runs. For example, the
 * introduction plays backgroundAmbiance and keeps the returned source in ambianceSource so that it
 * can later fade that sound out.
 */
using UnityEngine;
using ZenraNia;

public class SceneSound : Singleton<SceneSound> {

    [Header("Music & Ambiance Sounds")]
    public AudioClip backgroundMusic;
    public AudioClip backgroundAmbiance;

    [HideInInspector]
    public AudioSource musicSource;
    /// <summary>
    /// The introduction assigns this source, makes it loop and fades it from 0 to 0.4; at the end
    /// of the introduction it fades it back to 0.
    /// </summary>
    [HideInInspector]
    public AudioSource ambianceSource;

    [Header("Generic Sounds")]
    public AudioClip onOpenBag;
    public AudioClip onBagFull;
    public AudioClip OnLiquidRefill;
    public AudioClip OnTapSound;
    public AudioClip OnSuccess;
    public AudioClip OnSmoke;
    public AudioClip OnDrag;
    public AudioClip OnDrop;
    public AudioClip RunningWater;
    public AudioClip ascendentPlops;

    [Header("UI Sounds")]
    public AudioClip GenericButton;
    public AudioClip OpenWindow;
    public AudioClip CloseWindow;
    public AudioClip ParentalGateRightButton;
    public AudioClip ParentalGateWrongButton;
    public AudioClip ParentalGateSuccess;
    public AudioClip ChangeRoom;

    [Header("Character Generic Sounds")]
    public AudioClip characterClap;
    public AudioClip characterCaptured;

    [Header("Character Open Mouth Sounds")]
    public AudioClip adultMaleOpenMouth;
    public AudioClip adultFemaleOpenMouth;
    public AudioClip teenMaleOpenMouth;
    public AudioClip teenFemaleOpenMouth;

    [Header("Character Generic Sounds")]
    public AudioClip characterDrinking;
    public AudioClip characterEating;

    [Header("Character Pickup Sounds")]
    public AudioClip adultMalePickup;
    public AudioClip adultFemalePickup;
    public AudioClip teenMalePickup;
    public AudioClip teenFemalePickup;

    /// <summary>
    /// CharacterAnimationEvents chooses one of these four clips from the character's adult and male
    /// flags.
    /// </summary>
    [Header("Character Dubious Sounds")]
    public AudioClip adultMaleDubious;
    public AudioClip adultFemaleDubious;
    public AudioClip teenMaleDubious;
    public AudioClip teenFemaleDubious;


    [Header("5 - Cafe")]
    public AudioClip DusterBroom;
}
