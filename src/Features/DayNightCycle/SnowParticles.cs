/*
 * Drives snow particle emission from the weather value, applying the current value once at Start
 * and on every update after.
 */
using ZenraNia;
using UnityEngine;

public class SnowParticles : WeatherDelegate
{
    private ParticleSystem particles;
    private ParticleSystem.EmissionModule particlesEmission;


    public override void OnWeatherUpdate(float newWeatherValue)
    {
        // The rate is the value times 100 per second, so 0.3 gives 30 and 0 stops new snow.
        particlesEmission.rateOverTime = newWeatherValue * 100;
    }


    // Private Methods

    private void Start()
    {
        particles = GetComponentInChildren<ParticleSystem>();

        particlesEmission = particles.emission;

        OnWeatherUpdate(Singleton<WeatherManager>.instance.weatherValue);
    }
}
