/*
 * Activates each listed object only while the weather value lies within its range, checked at
 * Start and on each update.
 */
using UnityEngine;
using ZenraNia;

public class WeatherSwitchGameObjects : WeatherDelegate
{
    public WeatherGameObject[] weatherGameObjects;


    public override void OnWeatherUpdate(float newWeatherValue)
    {
        for (int i = 0; i < weatherGameObjects.Length; i++)
        {
            // Both bounds are inclusive and ranges may overlap: with 0.5, an object at 0 to 1 and
            // one at 0.5 to 0.8 are both shown.
            bool canShowGameObject = (newWeatherValue >= weatherGameObjects[i].minWeatherValue && newWeatherValue <= weatherGameObjects[i].maxWeatherValue);
            weatherGameObjects[i].weatherGameObject.SetActive(canShowGameObject);
        }
    }


    // Private Methods

    private void Start()
    {
        OnWeatherUpdate(Singleton<WeatherManager>.instance.weatherValue);
    }
}

[System.Serializable]
public class WeatherGameObject
{
    public GameObject weatherGameObject;
    public float minWeatherValue;
    public float maxWeatherValue = 1;
}
