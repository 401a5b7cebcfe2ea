/*
 * Serializable data for a full-screen ad: app id, sprite and name.
 */
using UnityEngine;

[System.Serializable]
public struct FullScreenAd {
    public string appId;
	public Sprite adSprite;
	public string adName;
}
