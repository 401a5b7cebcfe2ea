/*
 * Lets a character's hair color be changed and later put back, reading and writing it through the
 * CharacterAppearance that Start fetches from the same object.
 */
using UnityEngine;

public class CharacterFlaskHairColor : MonoBehaviour {

    CharacterAppearance characterAppearance;

    /// <summary>
    /// -1 means nothing is recorded yet. Once set, it is never cleared, so it keeps the color from
    /// before the first change.
    /// </summary>
    int characterOriginalHairColor = -1;

    // Use this for initialization
    void Start () {
        characterAppearance = GetComponent<CharacterAppearance>();
    }

    public void ChangeHairColor(int newColor)
    {
        if (characterOriginalHairColor == -1)
        {
            characterOriginalHairColor = characterAppearance.hairColorNum;
        }
        characterAppearance.SetHairColor(newColor);
    }

    public bool RestoreHairColor()
    {
        if (characterOriginalHairColor != characterAppearance.hairColorNum && characterOriginalHairColor != -1)
        {
            characterAppearance.SetHairColor(characterOriginalHairColor);
            return true;
        }

        return false;
    }
}
