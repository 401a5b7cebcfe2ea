/*
 * Shows one variant of hair, beard, eyes and skin by turning on a single child in each container
 * transform and turning off its siblings, with hair and beard nested as cut first and color
 * second. Awake reads the CharacterProperty on the same object and counts the cuts and colors, and
 * Start then applies the starting values in a fixed order. SetHaircut always ends in
 * UpdateHairWithHat, which can override the chosen cut while the head holds an interactable that
 * hides hair. Hair color is shared, so SetHairColor redraws both the hair and the beard with the
 * same color index.
 */
using UnityEngine;
using UnityEngine.UI;

// Components used by the character to set its appereance
// e.g. haircuts, eye colors, skin colors, etc

public class CharacterAppearance : MonoBehaviour
{
    [Space(12)]
    [Header("Replace hair when using Hat")]
    public Transform replaceWithHatHairGroup;
    [Space(12)]
    [Header("Character Skin References")]
    public Transform[] skinGroups; // e.g. Body, Arms, Legs, Head, etc
    [Space(12)]
    [Header("Character Starting Style")]
    public int startingHaircut; // If the character has a haircut at the beginning
    public int startingBeard; // If the character has a beard at the beginning
    public int startingHairColor;
    public int startingEyeColor;
    public int startingSkinColor;
    CharacterProperty character;
    int maxBeards;
    /// <summary>
    /// Number of haircut children under containerHair, read in Awake, and ToggleHaircut wraps at
    /// this count.
    /// </summary>
    int maxHairs;
    /// <summary>
    /// Taken only from the first haircut's child count, so ToggleHairColor cycles through that many
    /// colors whatever cut is active.
    /// </summary>
    int maxHairColors;
    public int numBeard { get; private set; }
    public int hairNum { get; private set; }
    public int hairColorNum { get; private set; }
    public int skinColor { get; private set; }
    public int eyeColorNum { get; private set; }

    /// <summary>
    /// Steps to the next cut and wraps to 0, so with 4 cuts index 3 becomes 0.
    /// </summary>
    public void ToggleHaircut()
    {
        hairNum++;
        if (hairNum >= maxHairs)
            hairNum = 0;

        SetHaircut(hairNum);
    }

    public void ToggleHairColor()
    {
        hairColorNum++;
        if (hairColorNum >= maxHairColors)
            hairColorNum = 0;

        SetHairColor(hairColorNum);
    }

    /// <summary>
    /// The index is stored first because SetHaircut and UpdateBeardView both read hairColorNum, and
    /// redrawing the current cut is what applies the new color.
    /// </summary>
    public void SetHairColor(int newHairColorNum)
    {
        hairColorNum = newHairColorNum;
        SetHaircut(hairNum);
        UpdateBeardView();
    }

    public void SetHaircut(int hairCutNum)
    {
        // Without a hair container nothing changes, and the index is not stored either.
        if (character.containerHair == null)
            return;
        hairNum = hairCutNum;
        // Only the chosen cut is turned on, and inside it only the chosen color; color children
        // under other cuts keep their old state but are hidden with their parent.
        for (int iCut = 0; iCut < character.containerHair.childCount; iCut++)
        {
            character.containerHair.GetChild(iCut).gameObject.SetActive(iCut == hairNum);
            if (iCut == hairNum)
                for(int iColor = 0; iColor < character.containerHair.GetChild(iCut).childCount; iColor++)
                    character.containerHair.GetChild(iCut).GetChild(iColor).gameObject.SetActive(iColor == hairColorNum);
        }

        // Runs last so a worn hat can override what the loop just showed.
        UpdateHairWithHat();
    }

    /// <summary>
    /// Chooses one of three ways to hide hair: a dedicated hat hair group if one is assigned, a
    /// fixed cut at child index 1 for male characters, or else optional named subgroups inside the
    /// current cut and color. isReleasingHat forces the visible branch even if headInteractable
    /// still asks to hide hair.
    /// </summary>
    public void UpdateHairWithHat(bool isReleasingHat = false)
    {
        if (character.containerHair == null)
            return;

        // Hair hides only when something is on the head and that item has hideHairOnWearing set.
        bool hideHair = character.headInteractable && character.headInteractable.hideHairOnWearing;

        if (isReleasingHat)
            hideHair = false;

        // If has custom group of hair for wearing hat
        if (replaceWithHatHairGroup != null)
        {
            if (hideHair)
            {
                // Hides the current cut and color, then shows the replacement group in the same
                // color index.
                character.containerHair.GetChild(hairNum).gameObject.SetActive(false);
                character.containerHair.GetChild(hairNum).GetChild(hairColorNum).gameObject.SetActive(false);
                replaceWithHatHairGroup.gameObject.SetActive(true);
                for (int iColor = 0; iColor < replaceWithHatHairGroup.childCount; iColor++)
                    replaceWithHatHairGroup.GetChild(iColor).gameObject.SetActive(iColor == hairColorNum);
            }
            else
            {
                replaceWithHatHairGroup.gameObject.SetActive(false);
                // Shows the current cut and color again directly, and other colors under that cut
                // are left as they were.
                character.containerHair.GetChild(hairNum).gameObject.SetActive(true);
                character.containerHair.GetChild(hairNum).GetChild(hairColorNum).gameObject.SetActive(true);
            }
        }
        // If is male
        else if (character.characterGender == CharacterGender.Male)
        {
            if (hideHair)
            {
                // Under a hat, male characters switch to the cut at child index 1 in the current
                // color, whatever hairNum holds; hairNum is not changed, so the else branch can
                // bring the chosen cut back.
                for (int iCut = 0; iCut < character.containerHair.childCount; iCut++)
                {
                    character.containerHair.GetChild(iCut).gameObject.SetActive(iCut == 1);
                    if (iCut == 1)
                        for (int iColor = 0; iColor < character.containerHair.GetChild(iCut).childCount; iColor++)
                            character.containerHair.GetChild(iCut).GetChild(iColor).gameObject.SetActive(iColor == hairColorNum);
                }
            }
            else
            {
                for (int iCut = 0; iCut < character.containerHair.childCount; iCut++)
                {
                    character.containerHair.GetChild(iCut).gameObject.SetActive(iCut == hairNum);
                    if (iCut == hairNum)
                        for (int iColor = 0; iColor < character.containerHair.GetChild(iCut).childCount; iColor++)
                            character.containerHair.GetChild(iCut).GetChild(iColor).gameObject.SetActive(iColor == hairColorNum);
                }
            }
        }
        // If hair has custom group for wearing or not wearing hat
        else
        {
            // Name lookups inside the active cut and color; each group is optional and is only
            // switched when it is found.
            var hairHideGroup = character.containerHair.GetChild(hairNum).GetChild(hairColorNum).Find("HideWithHat");
            var hairVisibleOnlyWithoutHatGroup = character
                .containerHair.GetChild(hairNum).GetChild(hairColorNum).Find("VisibleWithoutHat");
            var hairVisibleOnlyWithHatGroup = character
                .containerHair.GetChild(hairNum).GetChild(hairColorNum).Find("VisibleWithHat");

            // If hair has root group with hair to be hiden with Hat
            if (hairHideGroup != null)
            {
                hairHideGroup.gameObject.SetActive(!hideHair);
            }
            
            // If hair has bubble or "empty haircut" for when player not met the requirements to be visible
            if (hairVisibleOnlyWithoutHatGroup != null)
            {
                hairVisibleOnlyWithoutHatGroup.gameObject.SetActive(!hideHair);
            }

            // If hair has bubble or "empty haircut" for when player has to show hat
            if (hairVisibleOnlyWithHatGroup != null)
            {
                // The opposite of the other two groups: shown only while hair is hidden.
                hairVisibleOnlyWithHatGroup.gameObject.SetActive(hideHair);
            }
        }
    }

    /// <summary>
    /// numBeard counts from 1: 0 means no beard, and a value of n shows beard child n-1.
    /// </summary>
    public void SetBeard(int newBeard)
    {
        numBeard = newBeard;
        UpdateBeardView();
    }

    public void SetEyeColor(int newEyeColor)
    {
        if (character.containerEyesNormal == null)
            return;
        eyeColorNum = newEyeColor;
        for (int iColor = 0; iColor < character.containerEyesNormal.childCount; iColor++)
            character.containerEyesNormal.GetChild(iColor).gameObject.SetActive(eyeColorNum == iColor);
    }

    public void SetSkinColor(int newSkinColor)
    {
        skinColor = newSkinColor;
        for (int iSkinGrp = 0; iSkinGrp < skinGroups.Length; iSkinGrp++)
        {
            // GetChild(2) needs at least three children in every skin group, one per color 0 to 2,
            // and any other value hides all three.
            skinGroups[iSkinGrp].GetChild(0).gameObject.SetActive(skinColor == 0);
            skinGroups[iSkinGrp].GetChild(1).gameObject.SetActive(skinColor == 1);
            skinGroups[iSkinGrp].GetChild(2).gameObject.SetActive(skinColor == 2);
        }
    }

    void UpdateBeardView()
    {
        if (character.containerBeard != null)
        {
            for (int iBeard = 0; iBeard < character.containerBeard.childCount; iBeard++)
            {
                // With numBeard 0 the target index is -1, so every beard is hidden; with numBeard
                // 2, child 1 is shown in the current hair color.
                character.containerBeard.GetChild(iBeard).gameObject.SetActive(iBeard == numBeard - 1);
                if (iBeard == numBeard - 1)
                    for (int iColor = 0; iColor < character.containerBeard.GetChild(iBeard).childCount; iColor++)
                        character.containerBeard.GetChild(iBeard).GetChild(iColor).gameObject.SetActive(iColor == hairColorNum);
            }
        }
    }

    void Awake()
    {
        character = GetComponent<CharacterProperty>();
        // GetChild(0) needs at least one haircut whenever the hair container exists.
        if (character.containerHair != null)
        {
            maxHairs = character.containerHair.childCount;
            maxHairColors = character.containerHair.GetChild(0).childCount;
        }
        if (character.containerBeard != null)
            maxBeards = character.containerBeard.childCount;
    }

    void Start()
    {
        // The haircut is set before the hair color; SetHairColor then redraws that cut in the
        // starting color and updates the beard, and SetBeard redraws the beard again with the
        // starting beard.
        SetHaircut(startingHaircut);
        SetHairColor(startingHairColor);
        SetBeard(startingBeard);
        SetEyeColor(startingEyeColor);
        SetSkinColor(startingSkinColor);
    }
}
