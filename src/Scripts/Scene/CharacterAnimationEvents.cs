using UnityEngine;
using ZenraNia;

/// <summary>
/// Receives animation events by method name, so renaming these methods breaks the events that call
/// them.
/// </summary>
public class CharacterAnimationEvents : MonoBehaviour {

    private CharacterProperty characterProperty;

    private bool isAdult;
    private bool isMale;

    private void Awake() {
        // This must sit on a direct child of the object that holds CharacterProperty.
        characterProperty = transform.parent.GetComponent<CharacterProperty>();
    }

    //Configure variables after awake so the CharacterProperty can set values for it's components
    private void Start() {
        //Since it's impossible to obtain enum values on a animationEvent, 
        //This casts the character values used for animation events into booleans 
        isAdult = characterProperty.characterAge == CharacterAge.Adult;
        isMale = characterProperty.characterGender == CharacterGender.Male;
    }


    /// <summary>
    /// Any age other than Adult falls through to the teen clips.
    /// </summary>
    public void PlayDubiousVoice(AnimationEvent animationEvent) {
        if (isAdult) {
            if (isMale) {
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.adultMaleDubious);
            }
            else {
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.adultFemaleDubious);
            }
        }
        else {
            if (isMale) {
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.teenMaleDubious);
            }
            else {
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.teenFemaleDubious);
            }
        }
    }

    public void PlayClapSound() {
        GameManager.instance.soundKit.PlayClip(SceneSound.instance.characterClap);
    }


}
