/*
 * Turns an outfit item into a character interaction that is accepted only when dropped on a
 * character's whole body, and only by a character of the matching age if an age is set. A
 * successful drop asks the character's outfit to change to this item and shows success particles
 * with a sound. ReleaseInteractable goes the other way: it reactivates the item's interactable,
 * moves it back into the current location, returns the garment parts to the parts group and throws
 * the item with a physics impulse.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;

public class OutfitProperty : CharacterInteraction
{
	/// <summary>
	/// CharacterAge.None accepts characters of any age.
	/// </summary>
	public CharacterAge restrictCharacterAge;
	public CharacterBodyPart bodyPart;

	[Space(12)]
	[Header ("Outfit parts group")]
    public Transform outfitPartsGroup;

	[Space(12)]
	[Header ("Outfit parts")]
	public Transform sleeveLeft;
	public Transform sleeveRight;
	public Transform sleeveLeftDw;
	public Transform sleeveRightDw;
	public Transform head;
	public Transform bodyUp;
	public Transform pelvis;
	public Transform legUpLeft;
	public Transform legUpRight;
	public Transform legDownLeft;
	public Transform legDownRight;

    public override bool CheckReactionConditions(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        bool checkAge = restrictCharacterAge == CharacterAge.None || restrictCharacterAge == character.characterAge;
        bool checkBodyPart = receiverBodyPart == CharacterBodyPart.WholeBody;
        return checkAge && checkBodyPart;
    }

    public override bool OnDropOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        character.outfit.ChangeOutfit(this, false);
        ShowParticles(character.transform.position);
        return true;
    }

	public void ReleaseInteractable(Vector3 position)
    {
		this.interactable.gameObject.SetActive (true);

		this.interactable.transform.SetParent (Singleton<SceneLocationController>.instance.actualLocation.interactablesGroup);

		// Null slots are skipped, so an outfit can fill only some of these parts.
		if (sleeveLeft != null) sleeveLeft.SetParent (outfitPartsGroup);
		if (sleeveRight != null) sleeveRight.SetParent (outfitPartsGroup);
		if (sleeveLeftDw != null) sleeveLeftDw.SetParent (outfitPartsGroup);
		if (sleeveRightDw != null) sleeveRightDw.SetParent (outfitPartsGroup);
		if (head != null) head.SetParent (outfitPartsGroup);
		if (bodyUp != null) bodyUp.SetParent (outfitPartsGroup);
		if (pelvis != null) pelvis.SetParent (outfitPartsGroup);
		if (legUpLeft != null) legUpLeft.SetParent (outfitPartsGroup);
		if (legUpRight != null) legUpRight.SetParent (outfitPartsGroup);
		if (legDownLeft != null) legDownLeft.SetParent (outfitPartsGroup);
		if (legDownRight != null) legDownRight.SetParent (outfitPartsGroup);

        // The item reappears one unit higher, e.g. a position at y 0 becomes y 1.
        position.y += 1;

		this.interactable.transform.position = position;
		this.interactable.transform.localScale = Vector3.one;
		this.interactable.transform.localRotation = Quaternion.identity;
		this.interactable.surfaceCollider.enabled = true;
        this.interactable.betweenInteractablesCollider.enabled = true;
        this.interactable.betweenInteractablesTrigger.enabled = true;

        // The direction runs from this object toward the location's origin; after normalizing, 1
        // is added to y and z is doubled, e.g. (0,0,1) becomes (0,1,2), and that vector is scaled
        // by 100 as the force.
        Vector3 direction = Vector3.Normalize(Singleton<SceneLocationController>.instance.actualLocation.transform.position - this.transform.position);
        direction.y += 1;
        direction.z *= 2;

		this.interactable.interactableRigidbody.AddForce(direction * 100);
    }

	void ShowParticles(Vector3 position)
	{
		var screenPosition = Camera.main.WorldToScreenPoint(position);
        // Lifts the effect 50 screen pixels above the character's projected position.
        screenPosition.y += 50;
        Singleton<EffectsController>.instance.ShowSuccessParticles(screenPosition);
        Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.OnSuccess, SoundKitChannel.SFX_CHANNEL);
	}

	public override void Awake ()
	{
		base.Awake ();
	}

	void Start ()
	{
		// The group is hidden from the start, and ReleaseInteractable parents parts back under it
		// without showing it.
		this.outfitPartsGroup.gameObject.SetActive (false);
	}
}
