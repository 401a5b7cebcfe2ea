/*
 * Forwards each tap to the plant experiment's ShowHint, with no tap lock here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Experiment5_TapHint : MonoBehaviour, IPointerClickHandler
{
    public Experiment5_Plant plantExperiment;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        plantExperiment.ShowHint();
    }
}
