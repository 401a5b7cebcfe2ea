/*
 * Holds the app units that AdBundleLoader reads from the bundle's prefab.
 */
using UnityEngine;

public class MoreAppsAssetBundle : MonoBehaviour {

    public MoreAppsUnit[] moreAppsUnits;
}
