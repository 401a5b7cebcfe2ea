/*
 * Holds the full-version flag and store ids that StoreKit reads and sets.
 */
using UnityEngine;

public class AppDefinition : MonoBehaviour {
	public bool isFullVersion;
	public string inAppId;
	public string appID;
	public string appNameID;
}
