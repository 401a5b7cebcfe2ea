/*
 * Hides the puddle at Start. ShowPuddle pops it in once, from zero to full scale over half a
 * second with an overshoot, and does nothing if it is already shown.
 */
using UnityEngine;
using DG.Tweening;

public class RestroomPuddle : MonoBehaviour
{
    public Transform puddleView;

    public void ShowPuddle()
    {
        if (puddleView.gameObject.activeSelf)
            return;

        puddleView.gameObject.SetActive(true);
        puddleView.localScale = Vector3.zero;
        puddleView.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
    }

    void Start()
    {
        puddleView.gameObject.SetActive(false);
    }
}
