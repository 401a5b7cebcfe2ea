/*
 * Base for weather listeners: subclasses override OnWeatherUpdate to receive each new value.
 */
using ZenraNia;
using UnityEngine;

public class WeatherDelegate : MonoBehaviour
{
    public virtual void OnWeatherUpdate (float newWeatherValue) { }


    // Overriden Mehtods

    public virtual void OnEnable()
    {
        // Registration happens on enable but removal only on destroy, so disabled delegates keep
        // receiving updates.
        Singleton<WeatherManager>.instance.AddDelegate(this);
    }

    public virtual void OnDestroy()
    {
        Singleton<WeatherManager>.instance.RemoveDelegate(this);
    }
}
