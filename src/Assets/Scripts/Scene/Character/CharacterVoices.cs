/*
 * Plays one of four voice variants for each reaction (pickup, dubious, open mouth) from the shared
 * SceneSound clips, chosen by the character's age and gender. Start reads age and gender from
 * CharacterProperty and caches them as two flags, so calls made before Start see both flags false
 * and play the teen female clip. Each method passes its clip to the GameManager sound kit.
 */
using UnityEngine;
using ZenraNia;

public class CharacterVoices : MonoBehaviour
{
    CharacterProperty characterProperty;
    /// <summary>
    /// True only for CharacterAge.Adult; every other age value selects the teen clips.
    /// </summary>
    bool isAdult;
    bool isMale;

    public void PlayPickupVoice()
    {
        if (isAdult)
        {
            if (isMale)
            {
                Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.adultMalePickup);
            }
            else
            {
                Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.adultFemalePickup);
            }
        }
        else
        {
            if (isMale)
            {
                Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.teenMalePickup);
            }
            else
            {
                Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.teenFemalePickup);
            }
        }
    }

    /// <summary>
    /// The AnimationEvent argument is not read; the signature matches a Unity animation event
    /// callback.
    /// </summary>
    public void PlayDubiousVoice(AnimationEvent animationEvent)
    {
        if (isAdult)
        {
            if (isMale)
            {
                Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.adultMaleDubious);
            }
            else
            {
                Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.adultFemaleDubious);
            }
        }
        else
        {
            if (isMale)
            {
                Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.teenMaleDubious);
            }
            else
            {
                Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.teenFemaleDubious);
            }
        }
    }

    /// <summary>
    /// Unlike the other two methods, this returns the AudioSource that PlayClip gives back, so the
    /// caller can work with the source playing the voice.
    /// </summary>
    public AudioSource PlayOpenMouthVoice()
    {
        if (isAdult)
        {
            if (isMale)
            {
                return Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.adultMaleOpenMouth);
            }
            else
            {
                return Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.adultFemaleOpenMouth);
            }
        }
        else
        {
            if (isMale)
            {
                return Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.teenMaleOpenMouth);
            }
            else
            {
                return Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.teenFemaleOpenMouth);
            }
        }
    }

    void Awake()
    {
        characterProperty = GetComponent<CharacterProperty>();
    }

    /// <summary>
    /// The flags are read here rather than in Awake; every Awake runs before any Start, so
    /// CharacterProperty has finished its own Awake by now.
    /// </summary>
    void Start()
    {
        isAdult = characterProperty.characterAge == CharacterAge.Adult;
        isMale = characterProperty.characterGender == CharacterGender.Male;
    }
}
