/*
 * Pops a hint in and out with tweens. It scales and rotates in, plays the clip once fully scaled,
 * then shrinks and turns away, and is hidden again at 1.95 seconds.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class ExperimentHint : MonoBehaviour
{
    public AudioClip hintClip;

    public void ShowHint()
    {
        // Killing the running tweens lets a repeated call restart the sequence from the current
        // pose.
        transform.DOKill();

        transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutQuint).OnComplete(PlayClip);

        transform.DOLocalRotate(Vector3.zero, 0.4f, RotateMode.Fast).SetEase(Ease.OutBack);

        transform.DOScale(Vector3.zero, 0.15f).SetEase(Ease.InQuint).SetDelay(1.8f);

        transform.DOLocalRotate(new Vector3(0f, 0f, 90f), 0.3f, RotateMode.Fast).SetEase(Ease.InBack).SetDelay(1.65f);
    }

    private void PlayClip()
    {
        GameManager.instance.soundKit.PlayClip(hintClip);
    }

    private void Start()
    {
        transform.localScale = Vector3.zero;
        transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
    }
}
