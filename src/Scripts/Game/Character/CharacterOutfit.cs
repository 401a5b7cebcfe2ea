/*
 * Dresses a character by moving outfit pieces onto its limb containers. ChangeOutfit first hides
 * or restores the default shirt and shorts for the incoming body part. It then releases the outfit
 * being replaced, reparents the new pieces, and records the new outfit in the top or bottom slot.
 * Its own object is stored hidden. A whole-body outfit fills the top slot and empties the bottom
 * one. Awake finds the default clothes by child name; Start applies the starting outfits without
 * changing state, then fits the starting wearables.
 */
using UnityEngine;

public class CharacterOutfit : MonoBehaviour
{
    public OutfitProperty[] startingOutfit;
    public WearableProperty[] startingWearables;

    Interactable interactable;
    CharacterProperty character;

    #region Body Parts
    /// <summary>
    /// Holds the current BodyTop or WholeBody outfit. The default-clothes branches and
    /// RegroupOlderOutfit read it before AttachInteractable replaces it, so it still names the
    /// outfit being taken off.
    /// </summary>
    OutfitProperty _characterOutfitTop;
    public OutfitProperty characterOutfitTop {
        get { return _characterOutfitTop; }
        private set { _characterOutfitTop = value; }
    }

    OutfitProperty _characterOutfitBottom;
    public OutfitProperty characterOutfitBottom {
        get { return _characterOutfitBottom; }
        private set { _characterOutfitBottom = value; }
    }
    #endregion

    #region Default Clothes
    Transform defaultLeftSleeve;
    Transform defaultRightSleeve;
    Transform defaultShirt;
    Transform defaultLeftLeg;
    Transform defaultRightLeg;
    Transform defaultPants;
    #endregion

    #region Clothes Trackers
    Transform sleeveLeft;
    Transform sleeveRight;
    Transform sleeveLeftDw;
    Transform sleeveRightDw;
    Transform pelvis;
    Transform bodyUp;
    Transform leftLegUp;
    Transform leftLegDown;
    Transform rightLegUp;
    Transform rightLegDown;
    #endregion

    /// <summary>
    /// isStart skips the ChangingClothes state so that outfits applied from Start do not trigger
    /// it. The call order is needed: the branches below and RegroupOlderOutfit must see the
    /// previous slots, and AttachInteractable overwrites them last.
    /// </summary>
    public void ChangeOutfit(OutfitProperty outfit, bool isStart = false)
    {
        if(!isStart)
            interactable.character.stateController.SetState(CharacterState.ChangingClothes);

        // Every default-clothes change is skipped when no default shirt was found in Awake.
        // Sleeves and pants are assumed present whenever the shirt is, and only the leg pieces are
        // null-checked.
        if (outfit.bodyPart == CharacterBodyPart.WholeBody && defaultShirt != null)
        { 
            defaultLeftSleeve.gameObject.SetActive(false);
            defaultRightSleeve.gameObject.SetActive(false);
            defaultShirt.gameObject.SetActive(false); 
             if(defaultLeftLeg != null)
            {
                defaultLeftLeg.gameObject.SetActive(false);
                defaultRightLeg.gameObject.SetActive(false);
            }
            defaultPants.gameObject.SetActive(false);
        }
        else if (outfit.bodyPart == CharacterBodyPart.BodyTop && defaultShirt != null)
        {
            defaultLeftSleeve.gameObject.SetActive(false);
            defaultRightSleeve.gameObject.SetActive(false);
            defaultShirt.gameObject.SetActive(false);
            // Replacing a dress with a top uncovers the legs, so the default shorts come back.
            // Example: the top slot holds a WholeBody dress and a BodyTop shirt arrives. The shirt
            // defaults hide, the shorts defaults show, and RegroupOlderOutfit releases the dress.
            if (characterOutfitTop != null && characterOutfitTop.bodyPart == CharacterBodyPart.WholeBody)
            {
                if(defaultLeftLeg != null)
                {
                    defaultLeftLeg.gameObject.SetActive(true);
                    defaultRightLeg.gameObject.SetActive(true);
                }
                defaultPants.gameObject.SetActive(true);
            }
        }
        else if (outfit.bodyPart == CharacterBodyPart.BodyBottom && defaultShirt != null)
        {
            if (defaultLeftLeg != null)
            {
                defaultLeftLeg.gameObject.SetActive(false);
                defaultRightLeg.gameObject.SetActive(false);
            }
            defaultPants.gameObject.SetActive(false);
            // This mirrors the top case: putting a bottom on over a dress brings back the default
            // shirt and sleeves.
            if (characterOutfitTop != null && characterOutfitTop.bodyPart == CharacterBodyPart.WholeBody)
            {
                defaultLeftSleeve.gameObject.SetActive(true);
                defaultRightSleeve.gameObject.SetActive(true);
                defaultShirt.gameObject.SetActive(true);
            }
        }

        RegroupOlderOutfit(outfit.bodyPart);
        UpdateClothesView(outfit);
        AttachInteractable(outfit);
    }

    /// <summary>
    /// The released outfits are placed at the character's position. If either the old top or the
    /// incoming outfit is WholeBody, both slots are released. Otherwise only the slot matching the
    /// incoming body part is released.
    /// </summary>
    void RegroupOlderOutfit(CharacterBodyPart bodyPart)
    {
        if((characterOutfitTop != null && characterOutfitTop.bodyPart == CharacterBodyPart.WholeBody) ||
           bodyPart == CharacterBodyPart.WholeBody)
        {
            if(characterOutfitTop != null)
                characterOutfitTop.ReleaseInteractable(interactable.transform.position);

            if (characterOutfitBottom != null && characterOutfitTop != characterOutfitBottom)
                characterOutfitBottom.ReleaseInteractable(interactable.transform.position);
        }
        else if(bodyPart == CharacterBodyPart.BodyTop)
        {
            if (characterOutfitTop != null)
                characterOutfitTop.ReleaseInteractable(interactable.transform.position);
        }
        else if (bodyPart == CharacterBodyPart.BodyBottom)
        {
            if (characterOutfitBottom != null && characterOutfitTop != characterOutfitBottom)
                characterOutfitBottom.ReleaseInteractable(interactable.transform.position);
        }
    }

    /// <summary>
    /// Shorts are identified as a bottom that has no lower-left-leg piece.
    /// </summary>
    void UpdateClothesView(OutfitProperty outfit)
    {
        bool isWearingDress = outfit.bodyPart == CharacterBodyPart.WholeBody;
        bool isWearingShorts = outfit.bodyPart == CharacterBodyPart.BodyBottom && outfit.legDownLeft == null;
        sleeveLeft = UpdateClothes(outfit.sleeveLeft, ref sleeveLeft, character.containerArmUpL, isWearingDress);
        sleeveRight = UpdateClothes(outfit.sleeveRight, ref sleeveRight, character.containerArmUpR, isWearingDress);
        sleeveLeftDw = UpdateClothes(outfit.sleeveLeftDw, ref sleeveLeftDw, character.containerArmDwL, isWearingDress);
        sleeveRightDw = UpdateClothes(outfit.sleeveRightDw, ref sleeveRightDw, character.containerArmDwR, isWearingDress);
        pelvis = UpdateClothes(outfit.pelvis, ref pelvis, character.containerHip, isWearingDress, isWearingShorts);
        bodyUp = UpdateClothes(outfit.bodyUp, ref bodyUp, character.containerBody, isWearingDress);
        leftLegUp = UpdateClothes(outfit.legUpLeft, ref leftLegUp, character.containerLegUpL, isWearingDress);
        leftLegDown = UpdateClothes(outfit.legDownLeft, ref leftLegDown, character.containerLegDwL, isWearingDress, isWearingShorts);
        rightLegUp = UpdateClothes(outfit.legUpRight, ref rightLegUp, character.containerLegUpR, isWearingDress);
        rightLegDown = UpdateClothes(outfit.legDownRight, ref rightLegDown, character.containerLegDwR, isWearingDress, isWearingShorts);
    }

    #region Clothing
    /// <summary>
    /// A null piece is skipped, so a container the new outfit does not cover keeps what it already
    /// holds. A non-null piece is snapped to the pivot with unit scale, zero position and no
    /// rotation.
    /// </summary>
    Transform UpdateClothes(Transform newOutfit, ref Transform bodyPart, Transform pivot, bool isWearingDress, bool isWearingShorts = false)
    {
        if(newOutfit != null)
        {
            newOutfit.SetParent(pivot);
            newOutfit.localScale = Vector3.one;
            newOutfit.localPosition = Vector3.zero;
            newOutfit.localRotation = Quaternion.identity;
        }
        return bodyPart;
    }
    #endregion

    /// <summary>
    /// The worn outfit object has its surface collider, its between-interactables collider and its
    /// trigger disabled. It is moved under the parent of the character's view and deactivated, so
    /// it stays out of the scene until released.
    /// </summary>
    void AttachInteractable(OutfitProperty outfit)
    {
        if(outfit.bodyPart == CharacterBodyPart.BodyTop || outfit.bodyPart == CharacterBodyPart.WholeBody)
        {
            characterOutfitTop = outfit;
            characterOutfitTop.interactable.surfaceCollider.enabled = false;
            characterOutfitTop.interactable.betweenInteractablesCollider.enabled = false;
            characterOutfitTop.interactable.betweenInteractablesTrigger.enabled = false;
            characterOutfitTop.transform.SetParent(character.view.parent.transform);
            characterOutfitTop.gameObject.SetActive(false);

            if(outfit.bodyPart == CharacterBodyPart.WholeBody)
            {
                characterOutfitBottom = null;

                if(defaultShirt != null)
                { 
                    if(defaultLeftLeg != null)
                    {
                        defaultLeftLeg.gameObject.SetActive(false);
                        defaultRightLeg.gameObject.SetActive(false);
                    }
                    defaultPants.gameObject.SetActive(false); 
                }
            }
        }
        else if(outfit.bodyPart == CharacterBodyPart.BodyBottom)
        {
            // A bottom cannot share the body with a dress, so a WholeBody top is dropped from the
            // slot. RegroupOlderOutfit has already released it.
            if(characterOutfitTop != null && characterOutfitTop.bodyPart == CharacterBodyPart.WholeBody)
                characterOutfitTop = null;

            characterOutfitBottom = outfit;
            characterOutfitBottom.interactable.surfaceCollider.enabled = false;
            characterOutfitBottom.interactable.betweenInteractablesCollider.enabled = false;
            characterOutfitBottom.interactable.betweenInteractablesTrigger.enabled = false;
            characterOutfitBottom.transform.SetParent(character.view.parent.transform);
            characterOutfitBottom.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The default pieces are looked up by exact child name under the character's containers. A
    /// missing child leaves its field null, which the null checks above rely on.
    /// </summary>
    void Awake()
    {
        interactable = GetComponent<Interactable>();
        character = GetComponent<CharacterProperty>();
        defaultLeftSleeve = character.containerArmUpL.Find("Character_Shirt_Default_Sleeve_L");
        defaultRightSleeve = character.containerArmUpR.Find("Character_Shirt_Default_Sleeve_R");
        defaultShirt = character.containerBody.Find("Character_Shirt_Default");

        defaultLeftLeg = character.containerLegUpL.Find("Character_Shorts_Leg_L");
        defaultRightLeg = character.containerLegUpR.Find("Character_Shorts_Leg_R");
        defaultPants = character.containerHip.Find("Character_Shorts_Default");
    }

    void Start()
    {
        for (int i = 0; i < startingOutfit.Length; i++)
        {
            ChangeOutfit(startingOutfit[i], true);
        }

        // Each starting wearable is fitted to the first entry of its allowedBodyPart, so that
        // array must not be empty.
        for (int i = 0; i < startingWearables.Length; i++)
        {
            character.OnDropInteractable(startingWearables[i].interactable, startingWearables[i].allowedBodyPart[0]);
        }
    }
}
