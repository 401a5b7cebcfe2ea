/*
 * Shows smoke particles at the object's screen position when disposal starts; the end notification
 * does nothing.
 */
using ZenraNia;

public class SmokeParticlesAfterDisposeEvent : UnityEngine.MonoBehaviour, IDisposableEvent
{
    void IDisposableEvent.OnDisposeEnd()
    {
    }

    void IDisposableEvent.OnDisposeStart()
    {
        // Shot Smoke particles
        Singleton<EffectsController>.instance.ShowSmokeParticles(UnityEngine.Camera.main.WorldToScreenPoint(this.transform.position));
    }
}
