/*
 * Plays the assigned particle system while a touch lasts and stops it when the touch ends.
 */
using UnityEngine;

public class ShowParticlesOnTouchEvent : TouchEvent
{
    public ParticleSystem particles;

    public override bool OnTouchStarted(UnityEngine.EventSystems.PointerEventData eventData)
    {
        particles.Play();

        return false;
    }

    public override bool OnTouchEnded(UnityEngine.EventSystems.PointerEventData eventData)
    {
        particles.Stop();

        return false;
    }

    void Start()
    {
        // Stopping here keeps the particles from showing before the first touch.
        particles.Stop();
    }
}
