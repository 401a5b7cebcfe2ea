using UnityEngine;

/// <summary>
/// Manages Drinkable contents and it's visibility according to DrinkType
/// </summary>
public class DrinkablePropertyContent : MonoBehaviour
{
	public DrinkContent[] drinkContents;


	/// <summary>
	/// Checks if there's any available content for DrinkType provided
	/// </summary>
	/// <returns><c>true</c>, if content was checked, <c>false</c> otherwise.</returns>
	/// <param name="drinkType">Drink type.</param>
	public bool CheckContent (DrinkType drinkType)
	{
		// An empty drinkContents gives false.
		foreach (DrinkContent content in drinkContents) {
			if (content.contentType == drinkType) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Shows the content of the provided DrinkType and hide others
	/// </summary>
	/// <param name="drinkType">Drink type.</param>
	public void SetContent (DrinkType drinkType)
	{
		foreach (DrinkContent content in drinkContents) {
			// Only matching entries are shown; with no match, every entry is hidden.
			content.contentObject.SetActive (content.contentType == drinkType);
		}
	}
}


[System.Serializable]
public class DrinkContent
{
	public GameObject contentObject;

	public DrinkType contentType;
}
