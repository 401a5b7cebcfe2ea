/*
 * Fetches a small JSON description of an ad asset bundle, at most once per check interval, and
 * stores its path and version in PlayerPrefs. It then downloads the bundle, or reuses Unity's
 * cached copy, and takes a MoreAppsAssetBundle component from it. Start runs both coroutines in
 * the same frame, and LoadBundle polls until GetLastBundleVersion has filled moreAppsInfo. The
 * three lookup methods dereference loadedMoreAppsAssetBundle, which is set only when
 * isAdBundleLoaded becomes true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdBundleLoader : MonoBehaviour
{
    /// <summary>
    /// Target type for JsonUtility, which matches these field names to the JSON keys, so renaming a
    /// field stops that value from being read.
    /// </summary>
    struct MoreAppsInfo
    {
        public int bundleversion;
        public string bundlepathios;
        public string bundlepathandroid;
    }
    Object Obj;
    MoreAppsInfo moreAppsInfo = new MoreAppsInfo();

    public string bundleInfoPHP = "http://www.kidgames.example/moreapps/moreappsbundle";
    /// <summary>
    /// Example: if the last check was saved at 1000, the next online check happens once the current
    /// time passes 605800.
    /// </summary>
    int secondsToCheckWebsite = 604800; // 1 week in seconds: 604800

    public bool debugAdBundleLoader = false;

    public MoreAppsAssetBundle loadedMoreAppsAssetBundle {get; private set;}
    public bool isAdBundleLoaded {get; private set;}

    void Start()
    {
        StartCoroutine(GetLastBundleVersion());
        StartCoroutine(LoadBundle());
    }

    /// <summary>
    /// Both platform paths come from the same key, which holds only the path saved for the running
    /// platform, so LoadBundle's platform switch still finds the right one.
    /// </summary>
    void UseCachedBundleVersion()
    {
        moreAppsInfo.bundlepathios = PlayerPrefs.GetString("AdBundleLoaderPath");
        moreAppsInfo.bundlepathandroid = PlayerPrefs.GetString("AdBundleLoaderPath");
        moreAppsInfo.bundleversion = PlayerPrefs.GetInt("AdBundleLoaderLastVersion");
    }

    IEnumerator GetLastBundleVersion() //Coroutine for the www loader
    {
        int lastTimeChecked = PlayerPrefs.GetInt("AdBundleLoaderLastDate");
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        // Whole seconds since the Unix epoch in UTC, truncated to int so the value fits
        // PlayerPrefs.SetInt.
        int currentTime = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;

        // With no saved date, GetInt returns 0, so the first run always goes online.
        if (currentTime > lastTimeChecked + secondsToCheckWebsite) { // Online Check Start Here

            WWW www = new WWW(bundleInfoPHP);

            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                // Replaces the whole struct, so both platform paths and the version come from the
                // reply.
                moreAppsInfo = JsonUtility.FromJson<MoreAppsInfo>(www.text);

                if (Application.platform == RuntimePlatform.Android) {
                    PlayerPrefs.SetString("AdBundleLoaderPath", moreAppsInfo.bundlepathandroid);
                }
                else {
                    
                    PlayerPrefs.SetString("AdBundleLoaderPath", moreAppsInfo.bundlepathios);
                }

                PlayerPrefs.SetInt("AdBundleLoaderLastVersion", moreAppsInfo.bundleversion);
                // The date is saved only after a successful fetch, so a failed request is retried
                // on the next run instead of waiting a full interval.
                PlayerPrefs.SetInt("AdBundleLoaderLastDate", currentTime);
                lastTimeChecked = currentTime;
            }

            else if (debugAdBundleLoader)
            {
                if (debugAdBundleLoader)
                    Debug.Log("<color=green>Ad Bundle Loader Event: Error retrieving More Apps Info - " + www.error + "</color>");

                if (PlayerPrefs.GetInt("AdBundleLoaderLastVersion") != 0) { //Internet Error so will use a cached Bundle Version
                    UseCachedBundleVersion();
                }
            }

            else if (PlayerPrefs.GetInt("AdBundleLoaderLastVersion") != 0)
            {
                UseCachedBundleVersion();
            }

            www.Dispose (); //Dispose WWW manually.
            www = null;
        } 
        else { // Using the Cached Version Here
            UseCachedBundleVersion();
        }
    }
    IEnumerator LoadBundle() //Coroutine for the www loader
    {
        // Polls once per frame until GetLastBundleVersion assigns a path, because both coroutines
        // start together.
        while (moreAppsInfo.bundlepathios == null)
        {
            yield return null;
        }
        while (!Caching.ready)
        {
            yield return null;
        }

        string bundlepath;

        if (Application.platform == RuntimePlatform.Android) {
            bundlepath = moreAppsInfo.bundlepathandroid;
        }
        else {
            bundlepath = moreAppsInfo.bundlepathios;
        }

        
        // Unity caches the download under this URL and version, so the network is used again only
        // when the version number changes.
        using (WWW www = WWW.LoadFromCacheOrDownload(bundlepath, moreAppsInfo.bundleversion))     //Load MoreAppsAssetBundle only one time...if there's a new version the value of version number will change
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
                if (debugAdBundleLoader)
                    Debug.Log("<color=green>Ad Bundle Loader Event: Error downloading bundle - " + www.error + "</color>");
            }
            else if(www.assetBundle!=null)
            {
                AssetBundle assetBundle = www.assetBundle; //Aquí se generó el asset bundle.

                AssetBundleRequest request = assetBundle.LoadAssetAsync("MoreAppsAssetBundle", typeof(GameObject));
                yield return request;
                // Unload(false) frees the bundle's data but keeps the already loaded asset usable.
                assetBundle.Unload(false);
                GameObject obj = request.asset as GameObject;
                obj.transform.SetParent(transform);
                loadedMoreAppsAssetBundle = obj.GetComponent<MoreAppsAssetBundle>();
                isAdBundleLoaded = true;

                if (debugAdBundleLoader)
                    Debug.Log("<color=green>Ad Bundle Loader Event: Bundle Loaded</color>");
            }
        }
    }

    /// <summary>
    /// Picks a random ad from the first unit in array order that is not this app, has ads and has a
    /// show count from 0 to 5. Example: a stored count of 5 is still shown and saved as 6, and
    /// every later call skips that unit. Counts are kept per app version. If no unit qualifies, the
    /// freshly constructed FullScreenAd is returned.
    /// </summary>
    public FullScreenAd GetFullScreenAd()
    {
        FullScreenAd returnAd = new FullScreenAd();

        for (int i  = 0; i<loadedMoreAppsAssetBundle.moreAppsUnits.Length; i++)
        {
            if (loadedMoreAppsAssetBundle.moreAppsUnits[i].id == GameManager.instance.appDefinition.appNameID)
            {
                continue;
            }

            if (loadedMoreAppsAssetBundle.moreAppsUnits[i].fullScreenAds.Length > 0)
            {
                int adShowCount = PlayerPrefs.GetInt("FullScreenAd_" + Application.version + "_" + loadedMoreAppsAssetBundle.moreAppsUnits[i].id);

                if (adShowCount == -1)
                    continue;

                if (adShowCount > 5)
                    continue;

                int randomAd = Random.Range(0, loadedMoreAppsAssetBundle.moreAppsUnits[i].fullScreenAds.Length);
                PlayerPrefs.SetInt("FullScreenAd_" + Application.version + "_" + loadedMoreAppsAssetBundle.moreAppsUnits[i].id, adShowCount + 1);
                returnAd = loadedMoreAppsAssetBundle.moreAppsUnits[i].fullScreenAds[randomAd];
                break;
            }
        }

        return returnAd;
    }

    /// <summary>
    /// Returns a newly constructed MoreAppsUnit, not null, when no id matches.
    /// </summary>
    public MoreAppsUnit GetMoreAppsUnit(string id)
    {
        MoreAppsUnit returnUnit = new MoreAppsUnit();

        for (int i = 0; i < loadedMoreAppsAssetBundle.moreAppsUnits.Length; i++)
        {
            if (loadedMoreAppsAssetBundle.moreAppsUnits[i].id == id)
            {
                returnUnit = loadedMoreAppsAssetBundle.moreAppsUnits[i];
                break;
            }
        }

        return returnUnit;
    }

    /// <summary>
    /// Returns the first unit that is not this app, or null, unlike GetMoreAppsUnit.
    /// </summary>
    public MoreAppsUnit GetMoreAppsUnitForButton()
    {
        for (int i = 0; i < loadedMoreAppsAssetBundle.moreAppsUnits.Length; i++)
        {
            if (loadedMoreAppsAssetBundle.moreAppsUnits[i].id != GameManager.instance.appDefinition.appNameID)
                return loadedMoreAppsAssetBundle.moreAppsUnits[i];
        }

        return null;
    }
}
