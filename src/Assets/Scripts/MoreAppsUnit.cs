/*
 * Inspector-only data for one promoted app: a unit id, store ids for iOS and Android, titles and
 * subtitles in three languages, an icon, and full-screen ads. None of it is read or changed here.
 */
using UnityEngine;

public class MoreAppsUnit : MonoBehaviour
{
    [Header("--- MoreApps Unit ID ---")]
    public string id;

    [Space(12)]
    [Header("--- Store ID ---")]
    public string iosAppId;
    public string androidAppId;

    [Space(12)]
    [Header("--- Titles ---")]
    public string titleEN;
    public string titleES;
    public string titleBR;

    [Space(12)]
    [Header("--- Subtitles ---")]
    public string subtitleEN;
    public string subtitleES;
    public string subtitleBR;

    [Space(12)]
    [Header("--- Icon ---")]
    public Sprite icon;

    [Space(12)]
    [Header("--- Full Screen Ads ---")]
    public FullScreenAd[] fullScreenAds;

}
