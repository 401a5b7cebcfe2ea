/*
 * Flips a particle system between playing and stopped on each feedback play, reapplying the state
 * on enable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionToggleParticles : MonoBehaviour, IFeedbackAction
{
    public ParticleSystem particles;
    public bool isEnabledOnStart;


    // Private Variables

    private bool isEnabled;


    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
        isEnabled = !isEnabled;
        ShowParticles();
    }

    
    private void ShowParticles ()
    {
        if (isEnabled)
        {
            particles.Play();
        }
        else
        {
            particles.Stop();
        }
    }

    
    // Private Methods

    private void OnEnable()
    {
        // Runs before Start on first enable while isEnabled is still false, so particles stop
        // until Start applies isEnabledOnStart; later enables restore the last toggled state.
        ShowParticles();
    }

    private void Start()
    {
        this.isEnabled = isEnabledOnStart;
        ShowParticles();
    }
}
