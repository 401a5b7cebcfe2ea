/*
 * Lists other apps in a popup window. The first Show moves the units from the loaded ad bundle
 * into adsGroup, skipping the unit for this app. Every Show then resizes adsGroup from its count
 * of active children and the screen orientation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZenraNia;

public class MoreAppsPopup : PopupUIManagerWindowBase {

	public RectTransform moreAppsRectTransform;
	public CanvasGroup moreAppsPopupCanvasGroup;
    public RectTransform adsGroup;
	/// <summary>
	/// Guards LoadAds so that units are moved into adsGroup only once.
	/// </summary>
	bool isAdLoaded = false;

	public void Show () {
		Show(true, 0);
		if (!isAdLoaded) {
			LoadAds();
		}
		// Runs on every Show, because the orientation or the active ads may have changed.
		CalculateScrollBounds();
    }

	public void OnTapCloseButton () {
		Close(true, 0, false);
	}

	void LoadAds() {
		foreach (MoreAppsUnit moreAppsUnit in Singleton<GameManager>.instance.adBundleLoader.loadedMoreAppsAssetBundle.moreAppsUnits) {
			if (moreAppsUnit.id != Singleton<GameManager>.instance.appDefinition.appNameID) {
				// Passing false keeps the unit's local layout values instead of its world
				// position.
				moreAppsUnit.transform.SetParent(adsGroup, false);
			}
		}
		isAdLoaded = true;
    }

    /// <summary>
    /// Landscape height steps every three ads, capped at four steps: for example 5 active ads give
    /// multiplier 2 and a height of 820·2+40 = 1680, and 0 ads still give 1.
    /// </summary>
    void CalculateScrollBounds () {
        int numberOfActiveAds = 0;
        for (int i = 0; i < adsGroup.childCount; i++) {
            if (adsGroup.GetChild(i).gameObject.activeSelf) {
                    numberOfActiveAds++;
            }
        }

        float scaleMultiplier = 1;
        if (numberOfActiveAds > 9) {
            scaleMultiplier = 4;
        } else if (numberOfActiveAds > 6) {
                scaleMultiplier = 3;
        } else if (numberOfActiveAds > 3) {
                scaleMultiplier = 2;
        }

        int spacing = 40;
        Vector2 finalSize= new Vector2(1900, 820 * scaleMultiplier + spacing);

        if (Screen.height > Screen.width) {
            spacing = 50;
            // Portrait grows linearly: 5 active ads give 410·5+50 = 2100.
            finalSize = new Vector2(1120, 410 * numberOfActiveAds + spacing);
        }

        adsGroup.sizeDelta = finalSize;
    }
}
