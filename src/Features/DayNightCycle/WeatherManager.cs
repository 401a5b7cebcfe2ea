/*
 * Keeps the current weather value as a singleton and pushes each new value to every registered
 * WeatherDelegate. UpdateWeatherValue stores the value before notifying, so a delegate reading
 * weatherValue sees the new one. AddDelegate ignores duplicates, so each delegate is called once
 * per update, in registration order.
 */
using System.Collections.Generic;
using ZenraNia;
using UnityEngine;

public class WeatherManager : Singleton<WeatherManager>
{
    // Properties

    public float weatherValue { get; private set; }


    // Private Variables

    private List<WeatherDelegate> weatherDelegates = new List<WeatherDelegate>();


    // Methods

    public void UpdateWeatherValue (float newValue)
    {
        weatherValue = newValue;
        NotifyDelegates();
    }

    public void AddDelegate (WeatherDelegate weatherDelegate)
    {
        if (!weatherDelegates.Contains(weatherDelegate))
            weatherDelegates.Add(weatherDelegate);
    }

    public void RemoveDelegate (WeatherDelegate weatherDelegate)
    {
        weatherDelegates.Remove(weatherDelegate);
    }


    // Private Methods

    private void NotifyDelegates ()
    {
        foreach (var item in weatherDelegates)
        {
            item.OnWeatherUpdate(weatherValue);
        }
    }
}
